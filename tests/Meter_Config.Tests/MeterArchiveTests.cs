using System;
using System.Linq;
using System.Threading;
using DLMSClient.Net.MeterVariants;
using Gurux.DLMS;
using Gurux.DLMS.Enums;
using Xunit;

namespace Meter_Config.Tests
{
    public class MeterArchiveTests : MeterTestBase
    {
        public MeterArchiveTests(MeterStandInFixture fixture) : base(fixture) { }

        [Theory]
        [InlineData("Load", "2024-05-01 00:45", "2024-05-01 01:45", "2024-05-01 01:00", 0.151, 4)]
        [InlineData("Hour", "2024-05-01 01:30", "2024-05-01 03:00", "2024-05-01 02:00", 0.302, 3)]
        [InlineData("Day", "2024-04-30", "2024-05-01", "2024-04-30", 1210, 3)]
        [InlineData("Month", "2024-04-01", "2024-05-31", "2024-04-01", 1210, 3)]
        [InlineData("Year", "2023-06-01", "2024-12-31", "2024-01-01", 1210, 2)]
        public void ReadProfile_OverDateRange_ReturnsTheRowsInRange_AndWithNoRangeAllRows(string kind, string from, string to, string first, double firstValue, int all)
        {
            DateTime start = DateTime.Parse(from), end = DateTime.Parse(to);
            Func<DateTime?, DateTime?, CancellationToken, Response<BaseArchive>> read = kind == "Load" ? Meter.ReadLoadProfile
                : kind == "Hour" ? Meter.ReadHourProfile
                : kind == "Day" ? Meter.ReadDayProfile
                : kind == "Month" ? Meter.ReadMonthProfile
                : Meter.ReadYearProfile;
            var archive = read(start, end, T);

            Assert.True(archive.IsOk);
            var records = archive.Value.Units.First().Records;
            Assert.All(records, record => Assert.InRange(record.Time, start, end));
            Assert.Equal(kind == "Year" ? 1 : 2, archive.Value.UnitCount);
            Assert.Equal(DateTime.Parse(first), records[0].Time);
            Assert.Equal(firstValue, records[0].Value.DoubleValue, 6);
            Assert.Equal(all, read(null, null, T).Value.Units.First().Records.Count());
        }

        [Fact]
        public void CapturePeriod_IsWrittenAndReadBackInMinutes()
        {
            Assert.Equal(30u, Meter.GetWritePeriod(T).Value);

            Assert.True(Meter.SetWritePeriod(15, T).IsOk);

            Assert.Equal(15u, Meter.GetWritePeriod(T).Value);
        }

        [Fact]
        public void BillingDate_IsWrittenAndReadBack()
        {
            Assert.Equal(1, Meter.ReadMonthPeriod(T).Value.Value.Day);
            var date = new GXDateTime(new DateTime(2000, 1, 15, 6, 0, 0)) { Skip = DateTimeSkips.Year | DateTimeSkips.Month };

            Assert.True(Meter.WriteMonthPeriod(date, T).IsOk);

            var read = Meter.ReadMonthPeriod(T).Value;
            Assert.Equal((15, 6), (read.Value.Day, read.Value.Hour));
        }

        [Fact]
        public void ActivePowerAveragingPeriod_IsWrittenAndReadBack()
        {
            Assert.Equal(1800ul, Meter.GetActivePowerForPeriod(T).Value);

            Assert.True(Meter.WriteActivePowerForPeriod(3600, T).IsOk);

            Assert.Equal(3600ul, Meter.GetActivePowerForPeriod(T).Value);
        }
    }
}
