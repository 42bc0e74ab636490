/*
 * Protocol variants a meter may use; Unknown is the default, value 0.
 */
namespace DLMSClient.Net.MeterVariants
{
    public enum SupportedProtocol
    {
        Unknown,
        Spodes2,
        Spodes3,
        Spodes4
    }
}
