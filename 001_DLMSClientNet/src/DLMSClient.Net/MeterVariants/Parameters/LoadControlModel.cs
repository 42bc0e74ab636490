using Gurux.DLMS.Objects.Enums;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Модель управления нагрузкой
    /// </summary>
    public class LoadControlModel
    {
        /// <summary>
        /// Режим контроля
        /// </summary>
        public ControlMode Mode
        {
            get;
            set;
        }

        /// <summary>
        /// Состояние управления нагрузкой
        /// </summary>
        public ControlState State
        {
            get;
            set;
        }

        /// <summary>
        /// Состояние выхода управления нагрузкой
        /// </summary>
        public bool OutputState
        {
            get;
            set;
        }
    }
}
