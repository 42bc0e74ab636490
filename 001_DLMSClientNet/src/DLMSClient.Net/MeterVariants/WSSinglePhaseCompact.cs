namespace DLMSClient.Net.MeterVariants
{
    public class WSSinglePhaseCompact : WSSinglePhase
    {
        public WSSinglePhaseCompact(ClientDLMS dlmsClient, uint meterType) : base(dlmsClient, meterType) { }
    }
}
