using Gurux.DLMS.Objects.Enums;

namespace DLMSClient.Net
{
    /// <summary>
    /// Настройки интерфейса HDLC (RS-485, оптопорт)
    /// </summary>
    public class HdlcConfiguration
    {
        public string Obis { get; set; }
        public BaudRate CommunicationSpeed { get; set; }
        public int DeviceAddress { get; set; }
        public int InactivityTimeout { get; set; }
        public int InterCharachterTimeout { get; set; }
    }
}
