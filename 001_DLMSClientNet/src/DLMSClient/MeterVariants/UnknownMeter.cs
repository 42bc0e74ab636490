/*
 * Adds nothing to BaseMeter; it only forwards the client and meter type.
 */
namespace DLMSClient.Net.MeterVariants
{
    public class UnknownMeter : BaseMeter
    {
        public UnknownMeter(ClientDLMS dlmsClient, uint meterType) : base(dlmsClient, meterType) { }
    }
}
