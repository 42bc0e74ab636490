/*
 * Turns journal entries into units whose text reports a count read from an extra attribute, and
 * picks the same texts back out of CSV rows. Both init methods replace Units with a new list, so
 * whichever ran last decides its contents. The raw path writes the title followed by the count.
 * The CSV path keeps any event string that starts with that title.
 */
using DLMSClient.Net.DlmsEventsProfiles;
using System;
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    public class NRTSLJExceedingTgThresholdOnIntegrationIntervalEventGroup : IGroup
    {
        public NRTSLJExceedingTgThresholdOnIntegrationIntervalEventGroup(GroupId id)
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
                // A missing key throws KeyNotFoundException, and a value that is not a boxed uint
                // throws InvalidCastException.
                var numIntervals = (uint)unit.AdditionalAtributes["1.0.131.27.0.255"];
                Units.Add(new GroupUnit(unit.DateTime, unit.WorkTime, unit.Value, $"{_title}{numIntervals}"));
            }
        }

        public void InitWithCsvProfile(List<CsvProfile> profile)
        {
            Units = new List<GroupUnit>();

            for (var i = 0; i < profile.Count; i++)
            {
                var unit = profile[i];
                foreach (var es in unit.EventsStrings)
                {
                    if (es.StartsWith(_title))
                    {
                        // CSV rows carry only a date and text, so the row index stands in the
                        // work-time slot and the value is 0.
                        Units.Add(new GroupUnit(unit.Date, (uint)i, 0, es));
                    }
                }
            }
        }

        private static readonly string _title = "Максимальное значение коэффициента реактивной мощности на интервале интегрирования 2 за расчетный период: ";
    }
}
