using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.DlmsEventsProfiles;
using DLMSClient.Net.MeterVariants;
using Gurux.DLMS;
using Meter_Config.Managers;
using Meter_Config.ViewModel;
using Xunit;

namespace Meter_Config.Tests
{
    /// <summary>
    /// The rules the jobs rest on: software versions, transformation coefficients, chart scaling, journal groups and meter types, English mode
    /// </summary>
    public class LibraryRulesTests : MeterTestBase
    {
        public LibraryRulesTests(MeterStandInFixture fixture) : base(fixture) { }

        [Fact]
        public void SoftwareVersion_HexPuFormSurvivesTheFileAndOlderStemMiTurnsOffNewerFeatures()
        {
            var version = new SoftwareVersion("9C 40 45 07 04 03 EE 00");
            Assert.Equal(("9C 40 h 4 5 7", new Version(4, 5, 7), new Version(4, 3, 238, 0)), (version.PuVersionString, version.PuVersion, version.MiVersion));
            Assert.Equal(version.PuVersion, new SoftwareVersion(version.MiVersion.ToString(), version.PuVersionString).PuVersion);

            var meter = BaseMeter.GetInstance(null, 768);
            meter.SetSoftwareVersion(version);

            Assert.Equal((true, true, false, false, false, false),
                (meter.IsTamperSupported, meter.IsDayZonesSupported, meter.IsSecondSocketSupported, meter.IsThersholdsSupported, meter.IsMaxPowerSupported, meter.IsTimeZoneSupported));
        }

        /// <summary>
        /// Energy and network pages (EnergyReport/NetworkStateModel) and the telemetry page (002 TelemertryModels, as DlmsManager.GetTelemetry fills it)
        /// </summary>
        [Fact]
        public void TransformationCoefficients_ScaleEnergyNetworkStateAndTelemetry()
        {
            Assert.True(Meter.WriteTransformCoeff(200, 100, T).IsOk);
            var report = Meter.GetEnergyReport(T).Value;
            var state = Meter.GetNetworkState(T);
            var telemetry = new TelemertryModels
            {
                TransformCoefficent = new TransformCoefficentModel { Amperage = state.TransformationCoefficentAmperage, Voltage = state.TransformationCoefficentVoltage },
                Units = Meter.ReadTelemetryProfile(T).Value.ToList()
            };
            double activeImport = report.SummaryEnergy.ActiveImport.DoubleValue, activeExport = report.SummaryEnergy.ActiveExport.DoubleValue;
            double tariff = report.EnergyByTariffs[1].ActiveImport.DoubleValue, amperage = state.ParametersProfile.Amperage[0].Value;
            double voltage = state.ParametersProfile.Voltage[0].Value, power = state.ParametersProfile.ActivePower[3].Value, maxPower = state.MaxPower[3].Value;

            report.ApplyTransformation();
            state.ApplyTranformation();
            telemetry.Update();

            Assert.Equal(activeImport * 20000, report.SummaryEnergy.ActiveImport.DoubleValue, 6);
            Assert.Equal((activeImport + activeExport) * 20000, report.SummaryEnergy.ActiveEnergy.DoubleValue, 6);
            Assert.Equal(tariff * 20000, report.EnergyByTariffs[1].ActiveImport.DoubleValue, 6);
            Assert.Equal((amperage * 200, voltage * 100), (state.ParametersProfile.Amperage[0].Value, state.ParametersProfile.Voltage[0].Value));
            Assert.Equal((power * 20000, maxPower * 20000), (state.ParametersProfile.ActivePower[3].Value, state.MaxPower[3].Value));
            var raw = telemetry.GetTable(false).Rows.Cast<DataRow>().Select(row => row.ItemArray).ToList();
            var scaled = telemetry.GetTable(true).Rows.Cast<DataRow>().Select(row => row.ItemArray).ToList();
            foreach (var (row, factor) in new[] { (0, 200), (3, 100), (6, 20000), (9, 1) })
                Assert.All(raw[row].Skip(1).Zip(scaled[row].Skip(1)), pair => Assert.Equal(double.Parse((string)pair.First) * factor, double.Parse((string)pair.Second), 6));
        }

        [Fact]
        public void GetNormalized_GivesPercentOfTheLargestValueOfTheGroup()
        {
            var archive = Meter.ReadHourProfile(new DateTime(2024, 5, 1, 1, 30, 0), new DateTime(2024, 5, 1, 3, 0, 0), T).Value;
            var max = archive.Units.SelectMany(unit => unit.Records).Max(record => record.Value.DoubleValue);

            var normalized = archive.GetNormalized();

            Assert.Equal(archive.Units.Select(unit => unit.Title), normalized.Select(unit => unit.Title));
            Assert.All(archive.Units.Zip(normalized).SelectMany(pair => pair.First.Records.Zip(pair.Second.Records)),
                pair => Assert.Equal(pair.First.Value.DoubleValue / max * 100, pair.Second.Value.DoubleValue, 3));
            Assert.Equal(100, normalized.Max(unit => unit.Records.Max(record => record.Value.DoubleValue)), 3);
        }

        /// <summary>
        /// BaseMeter.GetInstance maps the meter type tables (Stem, Garlania, unknown) to the variants; every event a variant's journal
        /// templates give, written to a journals file, opens into the same group (descriptions are matched by text)
        /// </summary>
        [Fact]
        public void JournalTemplates_EveryEventOpensFromAFileIntoItsOwnGroup()
        {
            var start = new DateTime(2024, 1, 1);
            var attributes = new Dictionary<string, object>
            {
                ["0.0.96.8.10.255"] = 15u, ["1.0.12.7.4.255"] = 2540u, ["1.0.12.7.0.255"] = 2560u,
                ["0.0.96.12.4.255"] = "1", ["0.0.96.12.6.255"] = new byte[] { 10, 0, 0, 1 }, ["0.0.1.0.1.255"] = new GXDateTime(start)
            };
            var raw = ((EventProfileType[])Enum.GetValues(typeof(EventProfileType))).Select(type => new RawEventProfile
            {
                ProfileType = type,
                Units = Enumerable.Range(0, 256).Select(code => new RawEventProfileUnit
                    { Value = (ushort)code, DateTime = start.AddMinutes((int)type * 256 + code), AdditionalAtributes = attributes }).ToList()
            }).ToArray();
            var variants = new (uint MeterType, Type Variant, Func<RawEventProfile[], BaseJournalProfile[]> Convert)[]
            {
                (771, typeof(StemMeter), BaseJournalProfile.ConvertProfilesForStem),
                (257, typeof(GarlaniaSinglePhase), BaseJournalProfile.ConvertProfilesForGarlaniaSinglePhase),
                (0x1234, typeof(UnknownMeter), BaseJournalProfile.ConvertProfilesForGarlania)
            };

            foreach (var variant in variants)
            {
                var meter = BaseMeter.GetInstance(null, variant.MeterType);
                var read = Units(variant.Convert(raw));
                var opened = meter.ParseProfileCsv(read.Select(unit => new CsvProfile { Date = unit.Time, EventsStrings = new List<string> { unit.Description } }).ToList());

                Assert.IsType(variant.Variant, meter);
                Assert.Equal(read, Units(opened));
            }
        }

        private static List<(DateTime Time, GroupId Id, string Description)> Units(BaseJournalProfile[] profiles)
        {
            return profiles.SelectMany(profile => profile.Groups).SelectMany(group => group.Units.Select(unit => (unit.Time, group.Id, unit.Description))).OrderBy(unit => unit).ToList();
        }

        /// <summary>
        /// The language is fixed when the library's types start (the program restarts to switch it): a fresh copy of the library starts in English
        /// </summary>
        [Fact]
        public void EnglishMode_PassportTitlesAndJournalGroupsAreEnglish()
        {
            var context = new AssemblyLoadContext(nameof(EnglishMode_PassportTitlesAndJournalGroupsAreEnglish), true);
            try
            {
                var library = context.LoadFromAssemblyPath(typeof(BaseMeter).Assembly.Location);
                library.GetType(typeof(AppTranslator).FullName).GetProperty(nameof(AppTranslator.IsRussian)).SetValue(null, false);
                dynamic passport = Activator.CreateInstance(library.GetType(typeof(PassportDataModel).FullName));
                var csv = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(library.GetType(typeof(CsvProfile).FullName)));
                var getInstance = library.GetType(typeof(BaseMeter).FullName).GetMethod(nameof(BaseMeter.GetInstance));

                Dictionary<string, string> titles = passport.GetDictionary();
                Assert.Equal(18, titles.Count);
                Assert.Contains(AppTranslator.AllTranslatedContent["Серийный номер"]["en"].ToString(), titles.Keys);
                Assert.Equal("Отказ в доступе", AppTranslator.GetTranslatedString("Отказ в доступе"));
                foreach (var meterType in new uint[] { 768, 257 })
                {
                    dynamic meter = getInstance.Invoke(null, new object[] { null, meterType });
                    foreach (dynamic profile in meter.ParseProfileCsv((dynamic)csv))
                        foreach (dynamic group in profile.Groups)
                            Assert.DoesNotMatch(new Regex("[А-Яа-я]"), (string)group.Description);
                }
            }
            finally
            {
                context.Unload();
            }
        }
    }
}
