using System;
using System.IO;
using System.Linq;
using System.Threading;
using DLMSClient.Net;
using DLMSClient.Net.MeterVariants;
using Gurux.DLMS.Objects.Enums;
using MainWindowLib;
using Meter_Config.Managers;
using Xunit;

namespace Meter_Config.Tests
{
    public class MeterSettingsTests : MeterTestBase
    {
        public MeterSettingsTests(MeterStandInFixture fixture) : base(fixture) { }

        [Fact]
        public void Thresholds_AreReadAndWrittenBack()
        {
            var thresholds = Meter.ReadTheresholds(T).Value;
            Assert.Equal((0.5, 60.0, 230.0, 207.0, 253.0, 276.0, true),
                (thresholds.TgThreshold, thresholds.MaxAmperageThreshold, thresholds.MatchedVoltage, thresholds.LowVoltageThreshold,
                 thresholds.HighVoltageThreshold, thresholds.AbortVoltageThreshold, thresholds.CommitPermissionActiveExport));

            thresholds.LowVoltageThreshold = 198.5;
            thresholds.TgThreshold = 0.4;
            Assert.True(Meter.WriteTheresholds(thresholds, T).IsOk);

            var read = Meter.ReadTheresholds(T).Value;
            Assert.Equal((198.5, 0.4), (read.LowVoltageThreshold, read.TgThreshold));

            DlmsManager.Instance.CurrentMeter = Connect(AccessType.ReaderAccess, MeterStandInFixture.ReaderPassword);
            Assert.True(DlmsManager.Instance.WriteThereshold(read));
            Assert.True(SpinWait.SpinUntil(() => StatusPanelHelper.Model.Status == "Ошибка при записи порогов", 5000));
        }

        [Fact]
        public void LimitersControlModeAndLoadSwitch_AreWrittenAndReadBack()
        {
            var limiters = Meter.GetAllLimiters(T).Value;
            Assert.Equal(7, limiters.Count);
            var power = limiters[0];
            Assert.Equal((60000L, 60u, 30u, true), (power.TheresholdValue, power.MinimumDurationOfExcess, power.MinimumDurationOfReturn, power.IsActive));
            Assert.Equal(6, power.Value, 6);

            power.TheresholdValue = 45000;
            power.MinimumDurationOfExcess = 120;
            limiters[1].IsActive = false;
            Meter.WriteLimiters(limiters, T);
            Assert.True(Meter.WriteControlMode(ControlMode.Mode3, T).IsOk);
            Assert.True(Meter.DisconnectLoad(T).IsOk);

            var read = Meter.GetAllLimiters(T).Value;
            Assert.Equal((45000L, 120u, false), (read[0].TheresholdValue, read[0].MinimumDurationOfExcess, read[1].IsActive));
            var control = Meter.GetControlModel(T).Value;
            Assert.Equal((ControlMode.Mode3, false, ControlState.Disconnected), (control.Mode, control.OutputState, control.State));

            Assert.True(Meter.ConnectLoad(T).IsOk);
            Assert.True(Meter.GetControlModel(T).Value.OutputState);

            var olderTable = Path.Combine(Path.GetTempPath(), "meter-older-stem.json");
            File.WriteAllText(olderTable, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "meter.json")).Replace("0005070F05070F00", "9C4045070403EE00"));
            var olderServer = MeterStandInFixture.Start(olderTable);
            var olderStem = Connect(port: olderServer.Port);
            var olderLimiters = olderStem.GetAllLimiters(T).Value;
            olderLimiters[2].IsActive = false;
            olderStem.WriteLimiters(olderLimiters, T);
            Assert.False(olderStem.GetAllLimiters(T).Value[2].IsActive);
            olderServer.Stop();
        }

        [Fact]
        public void Clock_HardSoftSummerTimeAndTimeZone()
        {
            Assert.InRange(((DateTime)Meter.GetClock(T).Value - DateTime.Now).Duration().TotalSeconds, 0, 5);
            Assert.Equal(180, Meter.ReadTimeZone(T).Value);

            Assert.True(Meter.SetClockHard(new DateTime(2024, 6, 1, 12, 0, 0), T).IsOk);
            Assert.True(Meter.SetClockSoft(30, T).IsOk);
            Assert.True(Meter.SetClockSeason(true, T).IsOk);
            Assert.True(Meter.WriteTimeZone(240, T).IsOk);

            Assert.InRange((DateTime)Meter.GetClock(T).Value, new DateTime(2024, 6, 1, 12, 0, 30), new DateTime(2024, 6, 1, 12, 0, 35));
            Assert.True(Meter.ReadClockSeason(T).Value);
            Assert.Equal(240, Meter.ReadTimeZone(T).Value);
        }

        [Fact]
        public void TransformationCoefficientsAndAccountingPoint_AreWrittenAndReadBack()
        {
            Assert.Equal("Прибор учета", Meter.GetAccountingPointInfo(T, "windows-1251").Value);
            Assert.Equal(1u, Meter.GetTransformationCoefficentAmperage(T).Value);

            Assert.True(Meter.WriteTransformCoeff(200, 100, T).IsOk);
            Assert.True(Meter.WriteAccountingPointInfo("Щит 5, кв. 12", T, "windows-1251").IsOk);

            Assert.Equal((200u, 100u), (Meter.GetTransformationCoefficentAmperage(T).Value, Meter.GetTransformationCoefficentVoltage(T).Value));
            Assert.Equal("Щит 5, кв. 12", Meter.GetAccountingPointInfo(T, "windows-1251").Value);

            var dropped = Connect();
            dropped.Client.CloseConnection();
            DlmsManager.Instance.CurrentMeter = dropped;
            var written = new ManualResetEventSlim();
            Assert.True(DlmsManager.Instance.WriteAccountingPoints("Щит 6", written.Set));
            Assert.True(written.Wait(5000));
            Assert.Equal("Ошибка при записи данных точек учета", StatusPanelHelper.Model.Status);
        }

        [Fact]
        public void ImpulseOutputMode_IsWrittenAndReadBack()
        {
            Assert.Equal(0, Meter.ReadImpulseOutputState(T).GetSelected());
            Assert.NotEmpty(Meter.GetAllImpulseOutputs().GetAllModels());

            Assert.True(Meter.WriteImpulseMode(1, T).IsOk);

            Assert.Equal(1, Meter.ReadImpulseOutputState(T).GetSelected());
        }

        [Fact]
        public void TamperMode_IsWrittenAndReadBack()
        {
            Assert.Equal((TamperMode)0, Meter.GetTamperMode(T).Value);

            Assert.True(Meter.WriteTamperMode(TamperMode.Magnet, T).IsOk);

            Assert.Equal(TamperMode.Magnet, Meter.GetTamperMode(T).Value);
        }

        [Fact]
        public void LossesConfiguration_IsWrittenAndReadBack()
        {
            Assert.Equal((1.0, 0.5), (Meter.GetTranformationResistance(T).Value, Meter.GetLineResistance(T).Value));

            Assert.True(Meter.WriteLineResistance(0.75, T).IsOk);
            Assert.True(Meter.WriteTrasformationResistance(2.5, T).IsOk);

            Assert.Equal((2.5, 0.75), (Meter.GetTranformationResistance(T).Value, Meter.GetLineResistance(T).Value));
        }

        [Fact]
        public void DayZones_AreWrittenAndReadBack()
        {
            var zones = Meter.GetDayZonesConfiguration(T).Value;
            Assert.Equal((0.4, 0.5), (zones.LowPowerZoneThereshold, zones.HighPowerZoneThereshold));
            Assert.Equal(new[] { 1, 2 }, zones.Schedule.DayProfiles.Select(day => day.DayId));

            zones.HighPowerZoneThereshold = 0.6;
            zones.Schedule.DayProfiles.RemoveAt(1);
            zones.Schedule.ActivateNow = true;
            zones.Schedule.SpecialDays = null;
            Assert.True(Meter.WriteDayZonesConfiguration(zones, T).IsOk);

            var read = Meter.GetDayZonesConfiguration(T).Value;
            Assert.Equal(0.6, read.HighPowerZoneThereshold);
            Assert.Equal(new[] { 1 }, read.Schedule.DayProfiles.Select(day => day.DayId));
        }

        [Fact]
        public void Passwords_ReaderCannotChangeThem_NewOnesOpenTheMeterAndOldOnesAreRefused()
        {
            var server = MeterStandInFixture.Start("meter.json");
            try
            {
                var reader = Connect(AccessType.ReaderAccess, MeterStandInFixture.ReaderPassword, server.Port);
                Assert.False(reader.ChangeReaderPassword("00000000", T).IsOk);
                Assert.False(reader.ChangeConfiguratorPassword("0000000000000000", MeterStandInFixture.ConfiguratorPassword, T).IsOk);
                reader.Client.CloseConnection();

                var meter = Connect(port: server.Port);
                Assert.True(meter.ChangeReaderPassword("87654321", T).IsOk);
                Assert.True(meter.ChangeConfiguratorPassword("8765432187654321", MeterStandInFixture.ConfiguratorPassword, T).IsOk);
                meter.Client.CloseConnection();

                Assert.Throws<PasswordError>(() => Connect(AccessType.ReaderAccess, MeterStandInFixture.ReaderPassword, server.Port));
                Assert.Throws<PasswordError>(() => Connect(port: server.Port));
                Connect(AccessType.ReaderAccess, "87654321", server.Port).Client.CloseConnection();
                Connect(AccessType.ConfiguratorAccess, "8765432187654321", server.Port).Client.CloseConnection();
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
