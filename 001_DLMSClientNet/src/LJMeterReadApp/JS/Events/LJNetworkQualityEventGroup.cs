/*
 * Turns network-quality status words from a meter event profile into readable journal units, and
 * can also rebuild such units from CSV rows. InitWithRawEventProfile reads each raw value as a set
 * of flag bits and joins the Russian text of every set bit after a shared title prefix.
 * InitWithCsvProfile finds CSV event strings again by that same prefix. Both methods replace Units
 * with a new list on every call.
 */
using System;
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class LJNetworkQualityEventGroup : IGroup
    {
        static readonly string _title = "Статус качества сети :";

        /// <summary>
        /// Only the eight listed bits are recognised, and any other bit set in a raw value is
        /// ignored when decoding.
        /// </summary>
        [Flags]
        enum NetworkQualityBits : ushort {
            VotageDown = 0b1,
            VoltageUp = 0b1_000,
            FrequencyDownMax = 0b10_000,
            FrequencyDownMin = 0b100_000,
            FrequencyUpMin = 0b1_000_000,
            FrequencyUpMax = 0b10_000_000,
            FrequencyDownThereshold = 0b100_000_000_000_000,
            FrequencyUpThereshold = 0b1_000_000_000_000_000,
        }

        /// <summary>
        /// Every enum member needs an entry here, or the dictionary indexer in
        /// InitWithRawEventProfile throws when that bit is set.
        /// </summary>
        Dictionary<NetworkQualityBits, string> _description = new Dictionary<NetworkQualityBits, string> {
            [NetworkQualityBits.VotageDown] = "Снижение напряжения более, чем на 10%",
            [NetworkQualityBits.VoltageUp] = "Повышение напряжения более, чем на 10%",
            [NetworkQualityBits.FrequencyDownMax] = "Снижение частоты более, чем на 0,4 Гц",
            [NetworkQualityBits.FrequencyDownMin] = "Снижение частоты более, чем на 0,2 Гц",
            [NetworkQualityBits.FrequencyUpMin] = "Увеличение частоты более, чем на 0,2 Гц",
            [NetworkQualityBits.FrequencyUpMax] = "Увеличение частоты более, чем на 0,4 Гц",
            [NetworkQualityBits.FrequencyDownThereshold] = "Снижение частоты более, чем на заданный порог",
            [NetworkQualityBits.FrequencyUpThereshold] = "Увеличение частоты более, чем на заданный порог",
        };

        public LJNetworkQualityEventGroup(GroupId id)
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
                NetworkQualityBits bits = (NetworkQualityBits)unit.Value;
                List<NetworkQualityBits> enabledBits = new List<NetworkQualityBits>();

                // Enum.GetValues returns members in ascending value order, so descriptions appear
                // lowest bit first. For raw value 9 (0b1001), the text lists the voltage drop,
                // then the voltage rise.
                foreach (NetworkQualityBits _enabledbits in Enum.GetValues(typeof(NetworkQualityBits))) {

                    if (bits.HasFlag(_enabledbits)) enabledBits.Add(_enabledbits);
                }

                // If no recognised bit is set, as for 0 or 0b10, the unit gets the fixed no-status
                // text instead of an empty description.
                if (enabledBits.Count == 0)
                    Units.Add(new GroupUnit(unit.DateTime, unit.WorkTime, unit.Value, _title + " Нет статуса"));
                else
                {
                    string temp = "";
                    foreach (var bit in enabledBits)
                    {
                        temp += " " + _description[bit];
                    }
                    Units.Add(new GroupUnit(unit.DateTime, unit.WorkTime, unit.Value, _title + " " + temp));
                }
            }
        }

        public void InitWithCsvProfile(List<CsvProfile> profile)
        {
            Units = new List<GroupUnit>();
            for (int i = 0; i < profile.Count; i++)
            {
                var p = profile[i];
                foreach (var eventString in p.EventsStrings)
                {
                    // The title prefix is what marks a CSV string as a network-quality event. The
                    // row index is stored as the work time, and 0 as the raw value.
                    if (eventString.StartsWith(_title))
                    {
                        Units.Add(new GroupUnit(p.Date, (uint)i, 0, eventString));
                    }
                }
            }
        }
    }

}
