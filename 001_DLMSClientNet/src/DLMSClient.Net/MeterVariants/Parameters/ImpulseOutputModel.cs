namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Импульсный выход модель
    /// </summary>
    public class ImpulseOutputModel
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="number"></param>
        /// <param name="title"></param>
        public ImpulseOutputModel(byte number, string title)
        {
            Number = number;
            Title = title;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="title"></param>
        public ImpulseOutputModel(GarlaniaImpulseOutput.GarlaniaImpulseMode mode, string title)
        {
            Number = (byte)mode;
            Title = title;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="title"></param>
        public ImpulseOutputModel(GarlaniaSinglePhaseImpulseOutput.GarlaniaSinglePhaseImpulseMode mode, string title)
        {
            Number = (byte)mode;
            Title = title;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="title"></param>
        public ImpulseOutputModel(StemImpulseOutput.StemImpulseMode mode, string title)
        {
            Number = (byte)mode;
            Title = title;
        }

        /// <summary>
        /// Заголовок
        /// </summary>
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Номер
        /// </summary>
        public byte Number
        {
            get;
            set;
        }
    }
}
