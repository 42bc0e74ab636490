/*
 * Builds units for a network-quality journal from two numeric extra attributes, and recovers those
 * texts from CSV rows. Each init method replaces Units with a new list. The raw path joins both
 * titled numbers into one string. The CSV path finds that string by its first title.
 */
using DLMSClient.Net.DlmsEventsProfiles;
using System;
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    public class NRTSLJNetworkQualityEventGroup : IGroup
    {
        public NRTSLJNetworkQualityEventGroup(GroupId id)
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
                var sumDeviationTime = (uint)unit.AdditionalAtributes["1.0.147.133.0.255"];
                var numOvervoltage = (uint)unit.AdditionalAtributes["1.0.148.36.0.255"];
                // For example, values 120 and 3 give the first title, then 120, a full stop and
                // space, then the second title and 3.
                Units.Add(new GroupUnit(unit.DateTime, unit.WorkTime, unit.Value, $"{_sumDeviationTimeTitle}{sumDeviationTime}. {_numOvervoltageTitle}{numOvervoltage}"));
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
                    // Every combined string begins with this title, so matching on it alone keeps
                    // the whole line, including the overvoltage part.
                    if (es.StartsWith(_sumDeviationTimeTitle))
                    {
                        Units.Add(new GroupUnit(unit.Date, (uint)i, 0, es));
                    }
                }
            }
        }

        private static readonly string _sumDeviationTimeTitle = "Суммарное время отклонения напряжения за расчетный период: ";
        private static readonly string _numOvervoltageTitle = "Количество перенапряжений за расчётный период: ";
    }
}
