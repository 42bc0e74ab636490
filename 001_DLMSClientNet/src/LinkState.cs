namespace DLMSClient.Net
{
    public enum LinkState
    {
        None, Send, Recieve
    }

}
