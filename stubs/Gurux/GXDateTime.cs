// Stand-in for Gurux.DLMS date/time types (GXDateTime, GXDate, GXTime) and GXKeyValuePair.
using System;
using Gurux.DLMS.Enums;

namespace Gurux.DLMS
{
    public class GXDateTime
    {
        public GXDateTime() : this(DateTime.MinValue) { }

        public GXDateTime(DateTime value)
        {
            Value = ToOffset(value);
        }

        public GXDateTime(DateTimeOffset value)
        {
            Value = value;
        }

        public GXDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond)
            : this(new DateTime(year, month, day, hour, minute, second, millisecond)) { }

        public DateTimeOffset Value { get; set; }
        public DateTimeSkips Skip { get; set; }
        public DateTimeExtraInfo Extra { get; set; }

        public override string ToString()
        {
            return Value.DateTime.ToString();
        }

        public static implicit operator DateTime(GXDateTime value)
        {
            return value.Value.DateTime;
        }

        public static implicit operator GXDateTime(DateTime value)
        {
            return new GXDateTime(value);
        }

        internal static DateTimeOffset ToOffset(DateTime value)
        {
            try
            {
                return new DateTimeOffset(value);
            }
            catch (ArgumentOutOfRangeException)
            {
                return new DateTimeOffset(value.Ticks, TimeSpan.Zero);
            }
        }
    }

    public class GXDate : GXDateTime
    {
        public GXDate() : this(DateTime.MinValue) { }

        public GXDate(int year, int month, int day) : this(new DateTime(year, month, day)) { }

        public GXDate(DateTime value) : base(value.Date)
        {
            Skip = DateTimeSkips.Hour | DateTimeSkips.Minute | DateTimeSkips.Second | DateTimeSkips.Ms;
        }

        public override string ToString()
        {
            return Value.DateTime.ToShortDateString();
        }
    }

    public class GXTime : GXDateTime
    {
        public GXTime() : this(0, 0, 0, 0) { }

        public GXTime(int hour, int minute, int second, int millisecond)
            : this(new DateTime(2000, 1, 1, hour, minute, second, millisecond)) { }

        public GXTime(DateTime value) : base(new DateTime(2000, 1, 1).Add(value.TimeOfDay))
        {
            Skip = DateTimeSkips.Year | DateTimeSkips.Month | DateTimeSkips.Day | DateTimeSkips.DayOfWeek;
        }

        public override string ToString()
        {
            return Value.DateTime.ToLongTimeString();
        }
    }

    public class GXKeyValuePair<TKey, TValue>
    {
        public GXKeyValuePair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; set; }
        public TValue Value { get; set; }
    }
}
