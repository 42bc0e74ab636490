/*
 * Three access levels with values 0, 1 and 2; every other name is an alias equal to one of these.
 */
namespace DLMSClient.Net
{
    public enum AccessType
    {
        PublicAccess,
        ReaderAccess,
        ConfiguratorAccess,
        Public = PublicAccess, NoSecurity = PublicAccess,
        Reader = ReaderAccess, LowLevel = ReaderAccess, LowLevelSecurity = ReaderAccess,
        HighLevel = ConfiguratorAccess, HighLevelSecurity = ConfiguratorAccess
    }
}
