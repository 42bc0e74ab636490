namespace DLMSClient.Net
{
    public enum AccessType
    {
        PublicAccess,
        ReaderAccess,
        ConfiguratorAccess
    }
}
