using System;
using System.IO;
using System.Linq;
using Meter_Config.ViewModel;
using Xunit;

namespace Meter_Config.Tests
{
    public class MeterReadingsTests : MeterTestBase
    {
        public MeterReadingsTests(MeterStandInFixture fixture) : base(fixture) { }

        [Fact]
        public void GetPassportData_ReadsTheMetersIdentity()
        {
            var passport = Meter.GetPassportData(T);

            Assert.True(passport.IsOk);
            Assert.Equal("12345678", passport.GetSerial());
            Assert.Equal("СТЭМ-300", passport.GetMeterType());
            var values = passport.GetDictionary().Values;
            Assert.Contains("STEM", values);
            Assert.Contains("15.01.2024", values);
            Assert.Contains("0.5.7.15", values);
            Assert.Contains("T1", values);
            Assert.Contains("05 07 h", values);
            Assert.Equal(12345678u, Meter.CurrentSerial);

            var server = MeterStandInFixture.Start("meter-kf.json");
            var chosen = ConnectKF(server);
            Assert.Equal("12345", chosen.GetPassportData(T).GetSerial());
            chosen.Client.CloseConnection();
            server.Stop();
        }

        [Fact]
        public void GetNetworkState_AppliesTheScalers()
        {
            var state = Meter.GetNetworkState(T);

            Assert.True(state.IsOk);
            var p = state.ParametersProfile;
            Assert.Equal(new double?[] { 5.123, 5.011, 4.987 }, p.Amperage);
            Assert.Equal(230.1, p.Voltage[0].Value, 6);
            Assert.Equal(3.37, p.ActivePower[3].Value, 6);
            Assert.Equal(50.01, p.Frequency.Value, 6);
            Assert.Equal(25, state.Temperature);
            Assert.Equal(120, state.InphaseAngles[1].Value, 6);
            Assert.Equal(0.104, state.Tan[0].Value, 6);
            Assert.Equal(36, state.MaxPower[3].Value, 6);
            Assert.Equal(1.5, state.MiddlePower.Value, 6);

            var maxTable = Path.Combine(Path.GetTempPath(), "meter-garlania-max.json");
            File.WriteAllText(maxTable, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "meter.json"))
                .Replace("{\"UInt32\": 768}", "{\"UInt32\": 257}").Replace("\"0.0.96.1.3.255\"", "\"0.0.96.1.9.255\", \"attributes\": {\"2\": {\"OctetString\": \"4D454C4D4556414E\"}}},\n    {\"class\": 1, \"ln\": \"0.0.96.1.3.255\"")
                .Replace("1.0.81.7.15.255", "1.0.81.7.51.255").Replace("1.0.81.7.26.255", "1.0.81.7.62.255"));
            var maxServer = MeterStandInFixture.Start(maxTable);
            var maxChipMeter = Connect(port: maxServer.Port);
            maxChipMeter.GetPassportData(T);
            Assert.Equal(240, maxChipMeter.GetNetworkState(T).InphaseAngles[2].Value, 6);
            maxChipMeter.Client.CloseConnection();
            maxServer.Stop();
        }

        [Fact]
        public void GetNetworkQuality_ReadsUnbalanceFlickerAndZones()
        {
            var quality = Meter.GetNetworkQuality(T);

            Assert.True(quality.IsOk);
            var model = new CurrentQualityModel(quality);
            Assert.Equal(("1.500000", "1.200000"), (model.ZeroUnsimmetryCoef, model.ReverseUnsimmetryCoef));
            Assert.Equal(0.47, quality.Value.FlickerB.Value, 6);
            Assert.Equal(3600u, quality.Value.CurrentDuration);
            Assert.Equal(1800u, quality.Value.HighZoneDuration);
            Assert.Equal((byte)1, quality.Value.CurrentDayZone);
        }

        [Fact]
        public void GetEnergyReport_ReadsSumAndTariffs()
        {
            var report = Meter.GetEnergyReport(T);

            Assert.True(report.IsOk);
            Assert.Equal(1234.567, report.Value.SummaryEnergy.ActiveImport.DoubleValue, 6);
            Assert.Equal(345.678, report.Value.SummaryEnergy.ReactiveImport.DoubleValue, 6);
            Assert.Equal(8, report.Value.EnergyByTariffs.Count);
            Assert.Equal(411.523, report.Value.EnergyByTariffs[1].ActiveImport.DoubleValue, 6);
            Assert.Equal(new System.DateTime(2024, 5, 1, 12, 0, 0), report.Value.TimeStamp.Value.DateTime);
        }

        [Fact]
        public void GetEnergyReport_OnTheHandChosenKFMeter_ReadsTheCurrentValuesProfile()
        {
            var server = MeterStandInFixture.Start("meter-kf.json");
            try
            {
                var meter = ConnectKF(server);
                var report = meter.GetEnergyReport(T);
                meter.Client.CloseConnection();
                Assert.False(meter.GetEnergyReport(T).IsOk);

                Assert.True(report.IsOk);
                Assert.Equal(1234.567, report.Value.SummaryEnergy.ActiveImport.DoubleValue, 6);
                Assert.Equal(4.567, report.Value.SummaryEnergy.ReactiveExport.DoubleValue, 6);
                Assert.Equal(411.523, report.Value.EnergyByTariffs[1].ActiveImport.DoubleValue, 6);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void ResetCurrentReadingsAndMaxPower_ZeroTheRegisters()
        {
            Assert.Equal(1234567, Meter.Client.ReadRegister<double>("1.0.1.8.0.255", T).Value);

            Assert.True(Meter.ResetCurrentReadings(T).IsOk);
            Assert.True(Meter.RestMaxPower(T).IsOk);

            Assert.Equal(0, Meter.Client.ReadRegister<double>("1.0.1.8.0.255", T).Value);
            Assert.Equal(0, Meter.Client.ReadRegister<double>("1.0.2.8.0.255", T).Value);
            Assert.Equal(0, Meter.Client.ReadRegister<double>("1.0.15.6.0.255", T).Value);
        }

        [Fact]
        public void ReadTelemetryProfile_ReadsEveryRow()
        {
            var telemetry = Meter.ReadTelemetryProfile(T);

            Assert.True(telemetry.IsOk);
            Assert.Equal(3, telemetry.Value.Length);
            var last = telemetry.Value.Last();
            Assert.Equal(new System.DateTime(2024, 5, 1, 12, 0, 20), last.TimeStamp.Value.DateTime);
            Assert.Equal(230.1, last.VoltageA.Value, 6);
            Assert.Equal(5.123, last.AmperageA.Value, 6);
            Assert.Equal(3.37, last.ActivePower.DoubleValue, 6);
        }
    }
}
