using Gurux.DLMS.Objects.Enums;

namespace DLMSClient.Net.BaseTypes
{
    /// <summary>
    /// Настройки инициативного выхода (СПОДЭС 2)
    /// </summary>
    public class PushSetupSettings
    {
        public string DestionationAddress { get; set; }
        public MessageType MessageType { get; set; }
        public byte NumberOfRetries { get; set; }
        public ushort RepetitionDelay { get; set; }
        public ServiceType ServiceType { get; set; }
    }

    /// <summary>
    /// Состояние инициативного выхода
    /// </summary>
    public enum PushState : byte
    {
        Disconnected,
        Ready,
        Pushing,
        PreparingMessages,
        ReadyToPush,
        PushingRepeat,
        PushingRepeatDelay,
        PushSuccess,
        PushFailure
    }
}
