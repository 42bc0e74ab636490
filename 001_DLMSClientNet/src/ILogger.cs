/*
 * Logging sink for raw sent and received bytes and text.
 */
namespace DLMSClient.Net
{
    public interface ILogger
    {
        void LogRecieve(byte[] parametersReply);
        void WriteToLog(string s);
        void LogSend(byte[] data);
    }
}
