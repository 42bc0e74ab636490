/*
 * Internal exception type with no data or message of its own.
 */
using System;

namespace DLMSClient.Net
{
    class UncorrectDataInCSVCellException : Exception
    {
        public UncorrectDataInCSVCellException() { }
    }
}
