namespace DLMSClient.Net.MeterVariants
{
    public class NRTSLJSinglePhase : LJSinglePhase
    {
        public NRTSLJSinglePhase(ClientDLMS dlmsClient, uint meterType) : base(dlmsClient, meterType) { }
    }
}
