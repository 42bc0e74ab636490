/*
 * Gathers the occurrences of one event code from either a CSV-based profile or a raw event profile
 * into GroupUnit entries. Each call replaces any earlier Units.
 */
using System;
using System.Collections.Generic;

namespace DLMSClient.Net.DlmsEventsProfiles
{
    public class SingleEventGroup : IGroup
    {
        /// <summary>
        /// Description comes from GroupIdHelper.Description for the id, and CSV event strings must
        /// equal it exactly.
        /// </summary>
        public SingleEventGroup(GroupId id, byte eventCode)
        {
            Id = id;
            EventCode = eventCode;
            Description = GroupIdHelper.Description[id];
        }

        public GroupId Id { get; }
        public string Description { get; set; }
        public List<GroupUnit> Units { get; set; }

        public byte EventCode { get; set; }

        /// <summary>
        /// The entry's position i is passed as the worktime argument, so a match in the third entry
        /// gets worktime 2. An entry listing the description twice adds two units.
        /// </summary>
        public virtual void InitWithCsvProfile(List<CsvProfile> profile)
        {
            Units = new List<GroupUnit>();

            for (int i = 0; i < profile.Count; i++)
            {
                var group = profile[i];

                foreach (var eventString in group.EventsStrings)
                {
                    if (eventString.Equals(Description))
                        Units.Add(new GroupUnit(group.Date, (uint)i, EventCode, Description));
                }
            }
        }

        /// <summary>
        /// Only units whose Value equals EventCode are kept; because Value is a ushort, values
        /// above 255 never match the byte EventCode.
        /// </summary>
        public virtual void InitWithRawEventProfile(RawEventProfile profile)
        {
            Units = new List<GroupUnit>();

            foreach (var unit in profile.Units)
            {
                if (unit.Value == EventCode)
                    Units.Add(new GroupUnit(unit.DateTime, unit.WorkTime, unit.Value, Description));
            }
        }
    }
}
