namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Класс, предоставляющий доступ к параметрам времени внешних воздействий на прибор (открытия крышки, времени работы и т.п.)
    /// </summary>
    public class DurationResponse : ResponseBaseClass
    {
        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="throwIfError"></param>
        public DurationResponse(bool throwIfError)
            : base(throwIfError) { }

        /// <summary>
        /// Общий период "Открыта крышка"
        /// </summary>
        public uint MeterOpenDuration
        {
            get;
            set;
        }

        /// <summary>
        /// Общее кол-во "Открытий крышки"
        /// </summary>
        public uint CoverOpenings
        {
            get;
            set;
        }

        /// <summary>
        /// Общий период "Открыта полная крышка счётчика"
        /// </summary>
        public uint MeterFullOpenDuration
        {
            get;
            set;
        }

        /// <summary>
        /// Общее кол-во открытий "Полная крышка счётчика"
        /// </summary>
        public uint FullCoverOpenings
        {
            get;
            set;
        }

        /// <summary>
        /// Общий период "Сильное магнитное поле"
        /// </summary>
        public uint LastMagnetic
        {
            get;
            set;
        }

        /// <summary>
        /// Представляет собою общий период нахождения магнита в контакте с полной крышкой счётчика.
        /// </summary>
        public uint FullMagnetic
        {
            get;
            set;
        }

        /// <summary>
        /// Кол-во часов работы
        /// </summary>
        public uint WorkTime
        {
            get;
            set;
        }
    }
}
