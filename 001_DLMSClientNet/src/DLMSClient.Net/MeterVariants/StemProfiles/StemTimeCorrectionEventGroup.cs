/*
 * Builds time-correction group units. From raw events it reads the time before correction from an
 * extra attribute and appends the signed shift in seconds. From CSV rows it keeps, word for word,
 * the lines that start with the same title.
 */
using System;
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants.StemProfiles
{
    using DLMSClient.Net.DlmsEventsProfiles;
    using Gurux.DLMS;

    public class StemTimeCorrectionEventGroup: IGroup
    {
        private static readonly String _title = "Событие коррекции времени, время до коррекции ";

        public StemTimeCorrectionEventGroup(GroupId id)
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
                // Expects a GXDateTime under this attribute key on every event, because no event
                // is filtered out.
                var correctTime = (GXDateTime)eventUnit.AdditionalAtributes["0.0.1.0.1.255"];
                // The event time minus the pre-correction time, cut to whole seconds. For example,
                // an event at 12:00:30 after 12:00:00 gives 30, shown as (+30с.).
                var diff = (int)(eventUnit.DateTime - (DateTime)correctTime).TotalSeconds;
                // Only positive shifts get a plus sign. Negative shifts carry their own minus, and
                // zero has no sign.
                var prefix = diff > 0 ? "+" : "";

                Units.Add(new GroupUnit(eventUnit.DateTime, eventUnit.WorkTime, eventUnit.Value, $"{_title}{correctTime} ({prefix}{diff}с.)"));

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
                        // The value is 0 and the row index takes the work-time slot, because the
                        // text is not parsed back.
                        var groupUnit = new GroupUnit(unit.Date, (uint)i, 0, eventString);
                        Units.Add(groupUnit);
                    }
                }
            }
        }
    }
}
