using System;
using System.Linq;
using DLMSClient.Net.DlmsEventsProfiles;
using Xunit;

namespace Meter_Config.Tests
{
    public class MeterJournalTests : MeterTestBase
    {
        public MeterJournalTests(MeterStandInFixture fixture) : base(fixture) { }

        [Fact]
        public void ReadEventsProfiles_ParsesRowsIntoGroups()
        {
            var response = Meter.ReadEventsProfiles(new[] { EventProfileType.PowerEventsProfile, EventProfileType.VoltageEventsProfile }, T);

            Assert.True(response.IsOk);
            Assert.Equal(768u, response.MeterInfo.MeterTypeInt);
            Assert.Equal(2, response.Profiles.Length);
            foreach (var profile in response.Profiles)
            {
                var units = profile.Groups.SelectMany(group => group.Units).OrderBy(unit => unit.Time).ToList();
                Assert.Equal(new[] { new DateTime(2024, 4, 20, 10, 0, 5), new DateTime(2024, 4, 25, 8, 15, 0) }, units.Select(unit => unit.Time));
                Assert.Equal(new uint[] { 1000, 1120 }, units.Select(unit => unit.Worktime));
                Assert.All(units, unit => Assert.False(string.IsNullOrEmpty(unit.Description)));
            }
        }

        [Fact]
        public void ResetEventProfiles_EmptiesTheJournal()
        {
            var types = new[] { EventProfileType.TgEventsProfile };
            Assert.NotEmpty(Meter.ReadEventsProfiles(types, T).Profiles.Single().Groups.SelectMany(group => group.Units));

            Assert.True(Meter.ResetEventProfiles(types, T).IsOk);

            Assert.Empty(Meter.ReadEventsProfiles(types, T).Profiles.Single().Groups.SelectMany(group => group.Units));
        }
    }
}
