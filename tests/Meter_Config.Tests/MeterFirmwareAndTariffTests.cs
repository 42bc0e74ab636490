using System;
using System.Collections.Generic;
using System.Linq;
using DLMSClient.Net;
using Gurux.DLMS;
using Gurux.DLMS.Enums;
using Gurux.DLMS.Objects;
using Gurux.DLMS.Objects.Enums;
using Xunit;

namespace Meter_Config.Tests
{
    public class MeterFirmwareAndTariffTests : MeterTestBase
    {
        public MeterFirmwareAndTariffTests(MeterStandInFixture fixture) : base(fixture) { }

        [Fact]
        public void FirmwareImage_IsTransferredVerifiedAndActivated_AMismatchedImageFails()
        {
            var progress = new List<double>();
            Meter.ImageTransferProgressChanged += progress.Add;
            Assert.Equal(ImageTransferStatus.NotInitiated, Meter.CheckPuUpdateStatus(T).Value);

            Assert.True(Meter.WritePuFirmware(Enumerable.Range(0, 300).Select(i => (byte)i).ToArray(), T).IsOk);

            Assert.Equal(ImageTransferStatus.ActivationSuccessful, Meter.CheckPuUpdateStatus(T).Value);
            Assert.Equal(ImageTransferStatus.NotInitiated, Meter.CheckMiUpdateStatus(T).Value);
            Assert.Equal(new[] { 128.0 * 100 / 300, 256.0 * 100 / 300, 100 }, progress);

            Assert.Throws<ReplyException>(() => Meter.ResumeWriteFirmware(Enumerable.Range(0, 500).Select(i => (byte)i).ToArray(), T));
            Assert.Equal(ImageTransferStatus.VerificationFailed, Meter.CheckPuUpdateStatus(T).Value);
        }

        [Fact]
        public void TariffSchedule_IsWrittenActivatedAndReadBack()
        {
            var schedule = new DLMSSchedule
            {
                ActivateNow = true,
                SeasonProfiles = new List<GXDLMSSeasonProfile> { new GXDLMSSeasonProfile("1", new GXDateTime(new DateTime(2000, 1, 1)) { Skip = DateTimeSkips.Year }, "1") },
                WeekProfiles = new List<GXDLMSWeekProfile> { new GXDLMSWeekProfile("1", 1, 1, 1, 1, 1, 3, 3) },
                DayProfiles = new List<GXDLMSDayProfile>
                {
                    new GXDLMSDayProfile(1, new[] { new GXDLMSDayProfileAction(new GXTime(new DateTime(2000, 1, 1, 6, 0, 0)), "0.0.10.0.100.255", 1), new GXDLMSDayProfileAction(new GXTime(new DateTime(2000, 1, 1, 22, 0, 0)), "0.0.10.0.100.255", 2) }),
                    new GXDLMSDayProfile(3, new[] { new GXDLMSDayProfileAction(new GXTime(new DateTime(2000, 1, 1)), "0.0.10.0.100.255", 2) })
                },
                SpecialDays = new List<GXDLMSSpecialDay> { new GXDLMSSpecialDay { Index = 1, Date = new GXDate(new DateTime(2000, 5, 9)) { Skip = DateTimeSkips.Year }, DayId = 3 } }
            };

            Assert.True(Meter.WriteTariffSchedule(schedule, T, "0.0.13.0.0.255", "0.0.11.0.0.255").IsOk);

            var calendar = Meter.Client.ParsedObjects.FindByLN(ObjectType.ActivityCalendar, "0.0.13.0.0.255");
            var days = (GXDLMSDayProfile[])Meter.Client.GetUpdatedValue(new MeterObject(calendar, 5), T);
            Assert.Equal(new[] { 1, 3 }, days.Select(day => day.DayId));
            Assert.Equal(new ushort[] { 1, 2 }, days[0].DaySchedules.Select(action => action.ScriptSelector));
            Assert.Equal(22, days[0].DaySchedules[1].StartTime.Value.Hour);
            var week = ((GXDLMSWeekProfile[])Meter.Client.GetUpdatedValue(new MeterObject(calendar, 4), T)).Single();
            Assert.Equal((1, 3), (week.Monday, week.Sunday));
            var special = ((GXDLMSSpecialDay[])Meter.Client.GetUpdatedValue(new MeterObject(Meter.Client.ParsedObjects.FindByLN(ObjectType.SpecialDaysTable, "0.0.11.0.0.255"), 2), T)).Single();
            Assert.Equal((9, (byte)3), (special.Date.Value.Day, special.DayId));
            Assert.Equal(new DateTime(2024, 1, 10, 12, 0, 0), (DateTime)(GXDateTime)Meter.Client.GetUpdatedValue(new MeterObject("0.0.96.2.7.255", ObjectType.Data), T));
        }
    }
}
