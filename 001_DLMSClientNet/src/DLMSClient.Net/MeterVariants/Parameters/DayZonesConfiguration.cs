namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Конфигурация для определения зон напряжений
    /// </summary>
    public class DayZonesConfiguration
    {
        /// <summary>
        /// Пороговое значение для нижней зоны напряжения
        /// </summary>
        public double LowPowerZoneThereshold
        {
            get;
            set;
        }

        /// <summary>
        /// Пороговое значение для верхней зоны напряжения
        /// </summary>
        public double HighPowerZoneThereshold
        {
            get;
            set;
        }

        /// <summary>
        /// Расписание дней
        /// </summary>
        public DLMSSchedule Schedule
        {
            get;
            set;
        }
    }
}
