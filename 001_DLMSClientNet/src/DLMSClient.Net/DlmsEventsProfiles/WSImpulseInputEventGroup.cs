/*
 * Turns impulse-output mode events into readable units, keyed by single-bit codes from 256 to
 * 8192. Raw units are kept only when their value exactly matches a code. CSV lines are recognized
 * by a fixed title prefix and mapped back to their code by the remaining text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class WSImpulseInputEventGroup : IGroup
    {
        /// <summary>
        /// Each key is one bit (0x100 to 0x2000); a value with several bits set, such as 768,
        /// matches no entry and is skipped.
        /// </summary>
        private static readonly Dictionary<ushort, string> ImpulseDescription = new Dictionary<ushort, string>
        {
            {256, "|A| телеметрия"},
            {512, "|R| телеметрия"},
            {1024, "|A| поверка"},
            {2048, "|R| поверка"},
            {4096, "Управление нагрузкой"},
            {8192, "Выход 1 Гц"},
        };

        private static readonly string _title = "Режим импульсных выходов: ";
        /// <summary>
        /// The description is looked up by id; Units stays null until one of the Init methods runs.
        /// </summary>
        public WSImpulseInputEventGroup(GroupId id)
        {
            Id = id;
            Description = GroupIdHelper.Description[id];
        }

        public GroupId Id { get; }
        public string Description { get; set; }
        public List<GroupUnit> Units { get; set; }

        public virtual void InitWithRawEventProfile(RawEventProfile profile)
        {
            Units = new List<GroupUnit>();
            foreach (var unit in profile.Units)
            {
                if (ImpulseDescription.ContainsKey(unit.Value))
                    Units.Add(new GroupUnit(unit.DateTime, unit.WorkTime, unit.Value, _title + ImpulseDescription[unit.Value]));
            }
        }

        public void InitWithCsvProfile(List<CsvProfile> profile)
        {
            Units = new List<GroupUnit>();
            for (int i = 0; i < profile.Count; i++)
            {
                var prof = profile[i];
                foreach (var eventsString in prof.EventsStrings)
                {
                    if (eventsString.StartsWith(_title))
                    {                        
                        // Removing the title leaves only the mode text, so "Выход 1 Гц" maps back
                        // to 8192; First throws if the text matches none of the six descriptions.
                        var impulseOutputString = eventsString.Replace(_title, "");
                        var pair = ImpulseDescription.First(p => p.Value.Equals(impulseOutputString));
                        Units.Add(new GroupUnit(prof.Date, (uint)i, pair.Key, eventsString));
                    }
                }                
            }
        }
    }
}
