/*
 * Link direction states; SendOnly and ReceiveOnly are aliases of Send and Recieve.
 */
namespace DLMSClient.Net
{
    public enum LinkState
    {
        None, Send, Recieve,
        SendOnly = Send, ReceiveOnly = Recieve
    }

}
