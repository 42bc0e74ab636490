using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DLMSClient.Net;
using DLMSClient.Net.DlmsEventsProfiles;
using DLMSClient.Net.MeterVariants;
using Meter_Config.Models.CSV;
using Meter_Config.ViewModel;
using Xunit;

namespace Meter_Config.Tests
{
    /// <summary>
    /// Journals and archives saved to a CSV file and opened later without a meter, the way JournalsViewModel and
    /// ArchiveDataViewModel save (grid rows, CsvWritter) and open them (CsvReader, DlmsManager.GetMeterInstance)
    /// </summary>
    public class OfflineFileTests : MeterTestBase, IDisposable
    {
        private readonly string _path = Path.GetTempFileName();
        private readonly CultureInfo _culture = CultureInfo.CurrentCulture;

        public OfflineFileTests(MeterStandInFixture fixture) : base(fixture) { }

        /// <summary>
        /// Both views write and read dates and values in the current culture
        /// </summary>
        private static void UseCulture(string name) => CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo(name);

        [Fact]
        public void JournalsFile_OpensToTheEventsRead()
        {
            UseCulture("en-US");
            var read = Meter.ReadEventsProfiles((EventProfileType[])Enum.GetValues(typeof(EventProfileType)), T);
            Assert.True(read.IsOk);

            var table = read.MeterInfo.GetTable();
            table.Add(new List<string> { "Дата ̷ Время", "События" });
            table.AddRange(Events(read.Profiles).GroupBy(unit => unit.Time).Select(group => new List<string>
                { group.Key.ToString("d/M/yy HH:mm:ss"), string.Concat(group.Select(unit => "●" + unit.Description + Environment.NewLine)) }));
            new CsvWritter(_path).CreateCSV(table, ";");

            var records = CsvReader.ReadCSV(_path, ';');
            var info = ProfileMeterInfo.Parse(records.Pop(3));
            records.Pop(1);
            var meter = GetMeterInstance(info.MeterTypeInt, info.Version);
            var opened = meter.ParseProfileCsv(records.Select(record => new CsvProfile
            {
                Date = DateTime.ParseExact(record.First(), "d/M/yy HH:mm:ss", null),
                EventsStrings = record.Last().Split(new[] { '●' }).Where(str => !str.Equals(string.Empty)).ToList()
            }).ToList());

            Assert.IsType<StemMeter>(meter);
            Assert.Equal(Meter.MeterVersion.MiVersion, meter.MeterVersion.MiVersion);
            Assert.Equal(Events(read.Profiles).Select(unit => (unit.Time, unit.Description)), Events(opened).Select(unit => (unit.Time, unit.Description)));
        }

        [Theory]
        [InlineData("Load", "2024-05-01 00:45", "2024-05-01 01:45")]
        [InlineData("Hour", "2024-05-01 01:30", "2024-05-01 03:00")]
        [InlineData("Day", "2024-04-30", "2024-05-01")]
        [InlineData("Month", "2024-04-01", "2024-05-31")]
        [InlineData("Year", "2023-06-01", "2024-12-31")]
        public void ArchiveFile_OpensToTheArchiveRead(string kind, string from, string to)
        {
            UseCulture("ru-RU");
            DateTime start = DateTime.Parse(from, CultureInfo.InvariantCulture), end = DateTime.Parse(to, CultureInfo.InvariantCulture);
            var archive = (kind == "Load" ? Meter.ReadLoadProfile(start, end, T) : kind == "Hour" ? Meter.ReadHourProfile(start, end, T)
                : kind == "Day" ? Meter.ReadDayProfile(start, end, T) : kind == "Month" ? Meter.ReadMonthProfile(start, end, T)
                : Meter.ReadYearProfile(start, end, T)).Value;

            var cells = archive.GetCells();
            var table = archive.MeterInfo.GetTable();
            table.Add(new List<string> { "Тип архива", archive.Title });
            table.Add(new[] { "" }.Concat(archive.GetCaptions().Select(caption => $"{caption.Value.TopLine} {caption.Value.DownLine}")).ToList());
            table.AddRange(Enumerable.Range(1, cells[0].Length - 1).Select(i => cells.Select(row => row[i]).ToList()));
            new CsvWritter(_path).CreateCSV(table, ";");

            var data = CsvReader.ReadCSV(_path, ';');
            var headers = data.Pop(3);
            headers.ForEach(header => header.RemoveRange(2, header.Count - 2));
            var info = ArchiveMeterInfo.Parse(headers);
            var archiveType = data.Pop(1).First()[1];
            var dates = data.Pop(1).First();
            var opened = GetMeterInstance(info.MeterTypeInt, info.Version).ParseArchiveCsv(new CsvArchive
            {
                MeterInfo = info,
                ArchiveType = archiveType,
                Units = data.Select(row => new CsvArchiveUnit
                {
                    Title = row.First(),
                    Records = row.Skip(1).Select((value, i) => new ArchiveRecord(DateTime.Parse(dates[i + 1]), FractionalNumber.Parse(value, 6))).ToArray()
                }).ToList()
            });

            Assert.Equal(archive.Title, archiveType);
            Assert.IsType(archive.GetType(), opened);
            Assert.Equal(cells, opened.GetCells());
            Assert.Equal(archive.Units.Select(unit => unit.Records.Select(record => record.Time)), opened.Units.Select(unit => unit.Records.Select(record => record.Time)));
            Assert.Equal((archive.MeterInfo.MeterTypeInt, archive.MeterInfo.Version.MiVersion), (opened.MeterInfo.MeterTypeInt, opened.MeterInfo.Version.MiVersion));
        }

        /// <summary>
        /// DlmsManager.GetMeterInstance: no link is open when a file is opened
        /// </summary>
        private static BaseMeter GetMeterInstance(uint meterType, SoftwareVersion version)
        {
            var meter = BaseMeter.GetInstance(null, meterType);
            meter.SetSoftwareVersion(version);
            return meter;
        }

        private static IEnumerable<GroupUnit> Events(BaseJournalProfile[] profiles)
        {
            return profiles.SelectMany(profile => profile.Groups.SelectMany(group => group.Units)).OrderBy(unit => unit.Time).ThenBy(unit => unit.Description);
        }

        public new void Dispose()
        {
            CultureInfo.CurrentCulture = _culture;
            File.Delete(_path);
            base.Dispose();
        }
    }
}
