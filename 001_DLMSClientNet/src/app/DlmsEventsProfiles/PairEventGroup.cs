using System;
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    /// <summary>
    /// Обозначает группу событий условно на и отключен (право и на кв)
    /// </summary>
    public class PairEventGroup : IGroup
    {
        /// <summary>
        /// Создать группу
        /// </summary>
        /// <param name="id">Айдишник группы</param>
        /// <param name="eventCodeOn">Код события в профиле включен</param>
        /// <param name="onDescription">Описание включен</param>
        /// <param name="eventCodeOff">Код события в профиле отключен</param>
        /// <param name="offDescription">Описание отключен</param>
        public PairEventGroup(GroupId id, byte eventCodeOn, string onDescription, byte eventCodeOff,
            string offDescription)
        {
            Id = id;
            Description = GroupIdHelper.Description[id];
            this.EventCodeOn = eventCodeOn;
            this.OnDescription = onDescription;
            this.EventCodeOff = eventCodeOff;
            this.OffDescription = offDescription;
        }

        /// <summary>
        /// Описание события
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Список
        /// </summary>
        public List<GroupUnit> Units { get; set; }

        /// <summary>
        /// Код события в профиле включен
        /// </summary>
        public byte EventCodeOn { get; set; }

        /// <summary>
        /// Код события в профиле отключен
        /// </summary>
        public byte EventCodeOff { get; set; }

        /// <summary>
        /// Описание включен
        /// </summary>
        public string OnDescription { get; set; }

        /// <summary>
        /// Описание отключен
        /// </summary>
        public string OffDescription { get; set; }

        /// <summary>
        /// Идентификатор группы в нашем приложении
        /// </summary>
        public GroupId Id { get; }


        /// <summary>
        /// Инициализирует группу из профиля событий считанного как csv файл
        /// </summary>
        /// <param name="profile"></param>
        public void InitWithCsvProfile(List<CsvProfile> profile)
        {
            Units = new List<GroupUnit>();
            for (int i = 0; i < profile.Count; i++)
            {
                var unit = profile[i];
                foreach (string description in unit.EventsStrings)
                {
                    if (description.Equals(OnDescription))
                        Units.Add(new GroupUnit(unit.Date, (uint) i, EventCodeOn, OnDescription));
                    else if (description.Equals(OffDescription))
                        Units.Add(new GroupUnit(unit.Date, (uint) i, EventCodeOff, OffDescription));
                }
            }
           
        }

        /// <summary>
        /// Инициализирует группу из профиля событий считанного с прибора
        /// </summary>
        /// <param name="profile"></param>
        public void InitWithRawEventProfile(RawEventProfile profile)
        {
            Units = new List<GroupUnit>();
            foreach (RawEventProfileUnit unit in profile.Units)
            {
                if (unit.Value == EventCodeOn)
                    Units.Add(new GroupUnit(unit.DateTime, unit.WorkTime, unit.Value, OnDescription));
                else if (unit.Value == EventCodeOff)
                    Units.Add(new GroupUnit(unit.DateTime, unit.WorkTime, unit.Value, OffDescription));
            }
        }
    }
}
