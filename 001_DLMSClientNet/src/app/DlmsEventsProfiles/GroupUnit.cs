using System;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    /// <summary>
    /// Пара время событие
    /// </summary>
    public class GroupUnit
    {
        /// <summary>
        /// Создать пару
        /// </summary>
        /// <param name="time">Дата время события</param>
        /// <param name="worktime">Рабочее время прибора в момент события</param>
        /// <param name="value">Код события в профиле</param>
        /// <param name="description">Описание события</param>
        public GroupUnit(DateTime time, uint worktime, ushort value, string description)
        {
            Worktime = worktime;
            Time = time;
            Value = value;
            Description = description;
        }

        /// <summary>
        /// Дата и время наступления события
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// Рабочее время прибора на момент события
        /// </summary>
        public uint Worktime { get; set; }

        /// <summary>
        /// Описание события
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Код события в журнале
        /// </summary>
        public ushort Value { get; set; }
    }
}
