/*
 * Turns impulse-output mode events into units whose description is the fixed title followed by one
 * of four texts, keyed by event codes 1 to 4. From a device profile, only entries whose code is in
 * the dictionary are kept. From CSV, the reverse happens: strings starting with the title are
 * stripped of it, and the code is found by an exact match on the remaining text. Units is rebuilt
 * on each init call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    /// <summary>
    /// Группа события для Режима импульсных выходов
    /// </summary>
    public class GarlaniaImpulseInputEventGroup : IGroup
    {
        /// <summary>
        /// Словарь событий из профиля событий входов/выходов в формат дескрипшенпа
        /// </summary>
        private static readonly Dictionary<ushort, string> ImpulseDescription = new Dictionary
            <ushort, string>()
        {
            {1, "|A| телеметрия (5000имп*кВтч) |R| телеметрия (5000имп*кВарч)"},
            {2, "|A| поверка (160000имп*кВтч) |R|поверка (160000имп*кВарч)"},
            {3, "Управление нагрузкой Выход 1 Гц"},
            {4, "Выход 1 Выход 2"},
        };

        private static readonly string _title = "Режим импульсных выходов: ";

        public GarlaniaImpulseInputEventGroup(GroupId id)
        {
            Id = id;
            // The group description is looked up by id, so every id passed here needs an entry in
            // GroupIdHelper.Description.
            Description = GroupIdHelper.Description[id];
        }

        /// <summary>
        /// Идентификатор группы в нашем приложении
        /// </summary>
        public GroupId Id { get; }

        /// <summary>
        /// Описание события
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Список событий
        /// </summary>
        public List<GroupUnit> Units { get; set; }

        public virtual void InitWithRawEventProfile(RawEventProfile profile)
        {
            Units = new List<GroupUnit>();
            foreach (var unit in profile.Units)
            {
                // Codes other than 1 to 4 are skipped.
                if (ImpulseDescription.ContainsKey(unit.Value))
                    Units.Add(new GroupUnit(unit.DateTime, unit.WorkTime, unit.Value, _title + ImpulseDescription[unit.Value]));
            }
        }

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
                    if (description.StartsWith(_title))
                    {
                        // Replace removes every occurrence of the title, not only the leading one.
                        string impulseOutputString = description.Replace(_title, "");
                        // First throws InvalidOperationException when the remaining text equals
                        // none of the four dictionary values, so one unknown string stops the
                        // whole CSV load.
                        KeyValuePair<ushort, string> s = ImpulseDescription.First(p => p.Value.Equals(impulseOutputString));
                        // The row index i stands in for the work time, as it does in the other CSV
                        // loaders.
                        Units.Add(new GroupUnit(unit.Date, (uint)i, s.Key, description));
                    }
                       
                }
            }

        }



    }
}
