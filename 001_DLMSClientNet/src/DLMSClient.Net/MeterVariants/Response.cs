/*
 * Holds results that gather errors under IResponse. Response<T> carries a value, Response carries
 * none, and ResponseBaseClass underlies composite models. IsOk starts true and turns false through
 * AddError or when a failed component is merged. Errors from each merge are appended to Errors.
 */
using DLMSClient.Net.BaseTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.MeterVariants
{
    public class Response<T> : IResponse
    {
        public bool IsOk { get; set; } = true;
        public T Value { get; set; }
        public List<string> Errors { get; set; } = new List<string>();

        public Response() { }
        /// <summary>
        /// Copies the list reference, not its items, so errors later added to either object appear
        /// in both.
        /// </summary>
        public Response(IResponse response)
        {
            IsOk = response.IsOk;
            Errors = response.Errors;
        }

        public void AddError(string error)
        {
            IsOk = false;
            Errors.Add(error);
        }

        public void AddErrorOfComponent(IResponse response)
        {
            // The &= means one failed component makes the whole result fail, and a later
            // successful component cannot make it OK again.
            IsOk &= response.IsOk;
            // The null check lets a component whose Errors property was set to null be merged
            // without failing.
            if (response.Errors != null && response.Errors.Count > 0)
                Errors.AddRange(response.Errors);
        }

        /// <summary>
        /// Errors {"a","b"} give "a;b", and no errors give an empty string.
        /// </summary>
        public string GetErrorsDescription()
        {
            if (Errors != null && Errors.Count > 0)
                return string.Join(";", Errors);
            else return string.Empty;
        }

        /// <summary>
        /// Fails without any message, so GetErrorsDescription returns an empty string for it.
        /// </summary>
        public static Response<T> NegativeResponse()
        {
            return new Response<T>() { IsOk = false };
        }
    }

    public class Response : IResponse
    {
        public bool IsOk { get; set; } = true;
        public List<string> Errors { get; set; } = new List<string>();

        public Response() { }
        public Response(IResponse response)
        {
            IsOk = response.IsOk;
            Errors = response.Errors;
        }

        public void AddError(string error)
        {
            IsOk = false;
            Errors.Add(error);
        }

        public void AddErrorOfComponent(IResponse response)
        {
            // Same merge rule as Response<T>: the flag is ANDed and the error lists are
            // concatenated.
            IsOk &= response.IsOk;
            if (response.Errors != null && response.Errors.Count > 0)
                Errors.AddRange(response.Errors);
        }

        public string GetErrorsDescription()
        {
            if (Errors != null && Errors.Count > 0)
                return string.Join(";", Errors);
            else return string.Empty;
        }
    }

    /// <summary>
    /// Base for composite models, which merge the results of their parts through
    /// AddErrorOfComponent.
    /// </summary>
    public abstract class ResponseBaseClass : IResponse
    {
        public bool IsOk { get; set; } = true;
        public List<string> Errors { get; set; } = new List<string>();

        private bool _throwIfError;
        public ResponseBaseClass(bool throwIfError)
        {
            _throwIfError = throwIfError;
        }

        public void AddErrorOfComponent(IResponse response)
        {
            IsOk &= response.IsOk;
            if (response.Errors != null && response.Errors.Count > 0)
                Errors.AddRange(response.Errors);
            // Throws after merging, so the errors remain on the model for the caller. Once IsOk is
            // false, every later merge throws again, even for a component that succeeded.
            if (!IsOk && _throwIfError) throw new ResponseError();
        }

        public string GetErrorsDescription()
        {
            if (Errors != null && Errors.Count > 0)
                return string.Join(";", Errors);
            else return string.Empty;
        }
    }

    /// <summary>
    /// Carries no message. The details are in the Errors list of the model that threw it.
    /// </summary>
    public class ResponseError : Exception { public ResponseError() { } }
}
