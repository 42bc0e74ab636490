/*
 * Exception carrying a Gurux ErrorCode and a description, both set after construction.
 */
using System;
using Gurux.DLMS.Enums;

namespace DLMSClient.Net
{
    public class ReplyException : Exception
    {
        public string ErrorDescription { get; set; }
        public ErrorCode ErrorCode { get; set; }
        public ReplyException() { }
    }
}
