/*
 * Result of an operation: a success flag, an error list and combined error text.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants
{
    public interface IResponse
    {
        List<string> Errors { get; set; }
        bool IsOk { get; set; }
        string GetErrorsDescription();
    }
}
