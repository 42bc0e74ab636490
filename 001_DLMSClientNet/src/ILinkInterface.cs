/*
 * Contract for a byte-level link that opens and closes, sends or receives raw frames, logs
 * traffic, and raises Link on state changes.
 */
using Gurux.Common;

namespace DLMSClient.Net
{
    public interface ILinkInterface
    {
        void SetLogger(ILogger logger);
        bool IsOpen { get; }
        void Send(byte[] data);
        void SendSnrm(byte[] data);
        bool Open();
        void Close();
        bool Recieve(ReceiveParameters<byte[]> p);
        string LinkDescription { get; }
        void InitInterface();
        event TCPInterface.LinkStateHandler Link;
    }
}
