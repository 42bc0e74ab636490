namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Записываемые настройки GSM-модема
    /// </summary>
    public class GsmConfiguration
    {
        public string APN { get; set; }
        public string ApnUser { get; set; }
        public string ApnPassword { get; set; }
        public string ClientIP { get; set; }
        public string SmsCenter { get; set; }
        public ModemMode Mode { get; set; }
        public ushort Port { get; set; }
        public int InterCharachterTimeout { get; set; }
        public int InterFrameTimeout { get; set; }
    }
}
