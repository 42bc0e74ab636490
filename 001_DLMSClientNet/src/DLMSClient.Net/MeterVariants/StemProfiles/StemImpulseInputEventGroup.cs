/*
 * Turns impulse-output mode events into readable group units, either from raw meter event records
 * or from exported CSV rows. The raw path puts the shared title in front of the mode text. The CSV
 * path strips that title and looks the text up in the same table to get the code back, so both
 * paths depend on the table and the title staying unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    using DLMSClient.Net.DlmsEventsProfiles;

    public class StemImpulseInputEventGroup: IGroup
    {
        /// <summary>
        /// Mode codes 1 to 5 with their texts. Raw events with any other value are dropped, and a
        /// CSV text that is not in this table makes First throw.
        /// </summary>
        private static readonly Dictionary<ushort, string> ImpulseDescription = new Dictionary<ushort, string>()
        {
            {1, "A+ A- R+ R- телеметрия" },
            {2, "A+ A- R+ R- поверка" },
            {3, "RS485-1 RS485-2 CLK УН" },
            {4, "RS485-1 |A| |R| телеметрия УН" },
            {5, "RS485-1 |A| |R| поверка УН" }
        };

        private static readonly String _title = "Режим импульсных выходов: ";

        public StemImpulseInputEventGroup(GroupId id)
        {
            this.Id = id;
            this.Description = GroupIdHelper.Description[id];
        }

        public GroupId Id { get; }
        public string Description { get; set; }
        public List<GroupUnit> Units { get; set; }

        public virtual void InitWithRawEventProfile(RawEventProfile profile)
        {
            Units = new List<GroupUnit>();

            foreach (var eventUnit in profile.Units)
            {
                if (ImpulseDescription.ContainsKey(eventUnit.Value))
                    Units.Add(new GroupUnit(eventUnit.DateTime, eventUnit.WorkTime, eventUnit.Value, _title + ImpulseDescription[eventUnit.Value]));
            }
        }

        public void InitWithCsvProfile(List<CsvProfile> profile)
        {
            Units = new List<GroupUnit>();

            for (int i = 0; i < profile.Count; i++)
            {
                var unit = profile[i];
                foreach (var eventString in unit.EventsStrings)
                {
                    if (eventString.StartsWith(_title))
                    {
                        var impulseOutputString = eventString.Replace(_title, "");
                        var code = ImpulseDescription.First(p => p.Value.Equals(impulseOutputString));
                        // The row index i fills the slot that the raw path fills with WorkTime,
                        // and the stored text is the CSV string as read.
                        var groupUnit = new GroupUnit(unit.Date, (uint)i, code.Key, eventString);
                        Units.Add(groupUnit);
                    }
                }
            }
        }
    }
}
