// Stand-in for the calendar classes of Gurux.DLMS.Objects (activity calendar, special days, single action schedule and their items).
using System;
using System.Linq;
using System.Text;
using Gurux.DLMS.Enums;

namespace Gurux.DLMS.Objects
{
    public class GXDLMSSeasonProfile
    {
        public GXDLMSSeasonProfile() { }

        public GXDLMSSeasonProfile(string name, GXDateTime start, string weekName)
        {
            Name = Encoding.ASCII.GetBytes(name);
            Start = start;
            WeekName = Encoding.ASCII.GetBytes(weekName);
        }

        public byte[] Name { get; set; }
        public GXDateTime Start { get; set; }
        public byte[] WeekName { get; set; }
    }

    public class GXDLMSWeekProfile
    {
        public GXDLMSWeekProfile() { }

        public GXDLMSWeekProfile(string name, int monday, int tuesday, int wednesday, int thursday, int friday, int saturday, int sunday)
        {
            Name = Encoding.ASCII.GetBytes(name);
            Monday = monday;
            Tuesday = tuesday;
            Wednesday = wednesday;
            Thursday = thursday;
            Friday = friday;
            Saturday = saturday;
            Sunday = sunday;
        }

        public byte[] Name { get; set; }
        public int Monday { get; set; }
        public int Tuesday { get; set; }
        public int Wednesday { get; set; }
        public int Thursday { get; set; }
        public int Friday { get; set; }
        public int Saturday { get; set; }
        public int Sunday { get; set; }
    }

    public class GXDLMSDayProfileAction
    {
        public GXDLMSDayProfileAction() { }

        public GXDLMSDayProfileAction(GXTime startTime, string scriptLogicalName, ushort scriptSelector)
        {
            StartTime = startTime;
            ScriptLogicalName = scriptLogicalName;
            ScriptSelector = scriptSelector;
        }

        public GXTime StartTime { get; set; }
        public string ScriptLogicalName { get; set; }
        public ushort ScriptSelector { get; set; }
    }

    public class GXDLMSDayProfile
    {
        public GXDLMSDayProfile() { }

        public GXDLMSDayProfile(int dayId, GXDLMSDayProfileAction[] schedules)
        {
            DayId = dayId;
            DaySchedules = schedules;
        }

        public int DayId { get; set; }
        public GXDLMSDayProfileAction[] DaySchedules { get; set; }
    }

    public class GXDLMSSpecialDay
    {
        public ushort Index { get; set; }
        public GXDate Date { get; set; }
        public byte DayId { get; set; }
    }

    public class GXDLMSActivityCalendar : GXDLMSObject
    {
        public GXDLMSActivityCalendar() : base(ObjectType.ActivityCalendar, null) { }

        public GXDLMSSeasonProfile[] SeasonProfileActive { get; set; }
        public GXDLMSWeekProfile[] WeekProfileTableActive { get; set; }
        public GXDLMSDayProfile[] DayProfileTableActive { get; set; }
        public GXDLMSSeasonProfile[] SeasonProfilePassive { get; set; }
        public GXDLMSWeekProfile[] WeekProfileTablePassive { get; set; }
        public GXDLMSDayProfile[] DayProfileTablePassive { get; set; }
        public GXDateTime Time { get; set; }

        public override object GetValue(int index)
        {
            switch (index)
            {
                case 3: return SeasonProfileActive;
                case 4: return WeekProfileTableActive;
                case 5: return DayProfileTableActive;
                case 7: return SeasonProfilePassive;
                case 8: return WeekProfileTablePassive;
                case 9: return DayProfileTablePassive;
                case 10: return Time;
            }
            return base.GetValue(index);
        }

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            GXDLMSSeasonProfile[] Seasons() => ToArray(value, s => new GXDLMSSeasonProfile { Name = ToOctets(s[0]), Start = (GXDateTime)s[1], WeekName = ToOctets(s[2]) });
            GXDLMSWeekProfile[] Weeks() => ToArray(value, w => new GXDLMSWeekProfile { Name = ToOctets(w[0]), Monday = Convert.ToInt32(w[1]), Tuesday = Convert.ToInt32(w[2]),
                Wednesday = Convert.ToInt32(w[3]), Thursday = Convert.ToInt32(w[4]), Friday = Convert.ToInt32(w[5]), Saturday = Convert.ToInt32(w[6]), Sunday = Convert.ToInt32(w[7]) });
            GXDLMSDayProfile[] Days() => ToArray(value, d => new GXDLMSDayProfile(Convert.ToInt32(d[0]),
                ToArray(d[1], a => new GXDLMSDayProfileAction((GXTime)a[0], ToLogicalName(a[1]), Convert.ToUInt16(a[2])))));
            switch (index)
            {
                case 3: SeasonProfileActive = Seasons(); break;
                case 4: WeekProfileTableActive = Weeks(); break;
                case 5: DayProfileTableActive = Days(); break;
                case 7: SeasonProfilePassive = Seasons(); break;
                case 8: WeekProfileTablePassive = Weeks(); break;
                case 9: DayProfileTablePassive = Days(); break;
                case 10: Time = (GXDateTime)value; break;
                default: base.SetValue(settings, index, value); break;
            }
        }

        internal override object GetDlmsValue(int index, ref DataType type)
        {
            switch (index)
            {
                case 3:
                case 7: return FromArray((GXDLMSSeasonProfile[])GetValue(index), s => new object[] { s.Name, s.Start, s.WeekName });
                case 4:
                case 8: return FromArray((GXDLMSWeekProfile[])GetValue(index), w => new object[] { w.Name, (byte)w.Monday, (byte)w.Tuesday,
                        (byte)w.Wednesday, (byte)w.Thursday, (byte)w.Friday, (byte)w.Saturday, (byte)w.Sunday });
                case 5:
                case 9: return FromArray((GXDLMSDayProfile[])GetValue(index), d => new object[] { (byte)d.DayId,
                        FromArray(d.DaySchedules, a => new object[] { a.StartTime, ToBytes(a.ScriptLogicalName), a.ScriptSelector }) });
            }
            return base.GetDlmsValue(index, ref type);
        }
    }

    public class GXDLMSSpecialDaysTable : GXDLMSObject
    {
        public GXDLMSSpecialDaysTable() : base(ObjectType.SpecialDaysTable, null) { }

        public GXDLMSSpecialDay[] Entries { get; set; }

        public override object GetValue(int index) => index == 2 ? Entries : base.GetValue(index);

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            if (index == 2)
                Entries = ToArray(value, e => new GXDLMSSpecialDay { Index = Convert.ToUInt16(e[0]), Date = (GXDate)e[1], DayId = Convert.ToByte(e[2]) });
            else
                base.SetValue(settings, index, value);
        }

        internal override object GetDlmsValue(int index, ref DataType type)
        {
            return index == 2 ? FromArray(Entries, e => new object[] { e.Index, e.Date, e.DayId }) : base.GetDlmsValue(index, ref type);
        }
    }

    public class GXDLMSActionSchedule : GXDLMSObject
    {
        public GXDLMSActionSchedule() : base(ObjectType.SingleActionSchedule, null) { }

        public GXDateTime[] ExecutionTime { get; set; }

        public override object GetValue(int index) => index == 4 ? ExecutionTime : base.GetValue(index);

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            if (index == 4)
                ExecutionTime = ToArray(value, e =>
                {
                    GXDateTime time = (GXDateTime)e[0], date = (GXDateTime)e[1];
                    return new GXDateTime(date.Value.Date.Add(time.Value.TimeOfDay))
                    {
                        Skip = date.Skip & (DateTimeSkips.Year | DateTimeSkips.Month | DateTimeSkips.Day | DateTimeSkips.DayOfWeek)
                            | time.Skip & (DateTimeSkips.Hour | DateTimeSkips.Minute | DateTimeSkips.Second | DateTimeSkips.Ms),
                        Extra = date.Extra
                    };
                });
            else
                base.SetValue(settings, index, value);
        }

        internal override object GetDlmsValue(int index, ref DataType type)
        {
            if (index != 4)
                return base.GetDlmsValue(index, ref type);
            return FromArray(ExecutionTime, e => new object[]
            {
                new GXTime(e.Value.DateTime) { Skip = e.Skip | DateTimeSkips.Year | DateTimeSkips.Month | DateTimeSkips.Day | DateTimeSkips.DayOfWeek },
                new GXDate(e.Value.DateTime) { Skip = e.Skip | DateTimeSkips.Hour | DateTimeSkips.Minute | DateTimeSkips.Second | DateTimeSkips.Ms, Extra = e.Extra }
            });
        }
    }
}
