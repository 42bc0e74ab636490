using System.Collections.Generic;
using System.Linq;
using DLMSClient.Net;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using DLMSClient.Net.Notification;
using Gurux.DLMS.Enums;
using Gurux.DLMS.Objects;
using Gurux.DLMS.Objects.Enums;
using Meter_Config.Managers;
using Xunit;

namespace Meter_Config.Tests
{
    public class MeterPushAndDisplayTests : MeterTestBase
    {
        public MeterPushAndDisplayTests(MeterStandInFixture fixture) : base(fixture) { }

        [Fact]
        public void PushSetup_IsWrittenAndReadBack()
        {
            var settings = Meter.GetPushSetupSettings(T).Value;
            Assert.Equal(("127.0.0.1:4059", (byte)3, (ushort)60, ServiceType.TCP), (settings.DestionationAddress, settings.NumberOfRetries, settings.RepetitionDelay, settings.ServiceType));
            Assert.Equal(PushState.Ready, Meter.GetPushSetupState(T).Value);

            settings.DestionationAddress = "10.0.0.9:5000";
            settings.NumberOfRetries = 5;
            Assert.True(Meter.WritePushSetupSettings(settings, T).IsOk);

            var read = Meter.GetPushSetupSettings(T).Value;
            Assert.Equal(("10.0.0.9:5000", (byte)5), (read.DestionationAddress, read.NumberOfRetries));
        }

        [Fact]
        public void ForcePush_DeliversTheNotification()
        {
            var notifications = new List<DlmsNotification>();
            Meter.Client.NotificationChanged += notifications.Add;

            Assert.True(Meter.ForcePush(T).IsOk);

            var notification = Assert.Single(notifications);
            Assert.Equal(("12345678", 0u), (notification.Serial, notification.Value));
        }

        [Fact]
        public void Spodes3PushSetupAndFilter_AreWrittenAndReadBack_AndAReadFilterIsKept()
        {
            var server = MeterStandInFixture.Start("meter-kf.json");
            try
            {
                var meter = ConnectKF(server);
                Assert.Equal((PushEventBitMap)5, meter.GetPushState(T).Value);
                var settings = meter.GetSpodes3PushSetupSettings(T).Value;
                Assert.Equal(("127.0.0.1:4059", "0.0.25.1.0.255", (sbyte)1, (ushort)30), (settings.DestionationAddress, settings.Port, settings.ClientSap, settings.RandomisationStartInterval));
                Assert.Equal((10, 2, 600), (settings.RepetitionDelay.MinTime, settings.RepetitionDelay.ExpTime, settings.RepetitionDelay.MaxTime));
                Assert.Equal(8, settings.CommunicationWindow.Single().Key.Value.Hour);
                var page = new PushSetupSpodes3Model(meter.GetPushState(T).Value, meter.GetPushFilter(T).Value, settings, true);
                Assert.Equal(2, page.Filter.CurrentStateModels.Count(model => model.IsActive));
                Assert.True(meter.WritePushFilter(page.Filter.GetMode(), T).IsOk);
                Assert.Equal((PushEventBitMap)0xFFFFFFFF, meter.GetPushFilter(T).Value);

                settings.DestionationAddress = "10.0.0.9:5000";
                settings.RepetitionDelay.MaxTime = 900;
                settings.PushWorkMethod = PushWorkMethod.Confirmed_RetryOnConfirmationAbsence;
                Assert.True(meter.WriteSpodes3PushSetupSettings(settings, T).IsOk);
                Assert.True(meter.WritePushFilter((PushEventBitMap)0x30, T).IsOk);

                var read = meter.GetSpodes3PushSetupSettings(T).Value;
                Assert.Equal(("10.0.0.9:5000", (ushort)900, PushWorkMethod.Confirmed_RetryOnConfirmationAbsence), (read.DestionationAddress, read.RepetitionDelay.MaxTime, read.PushWorkMethod));
                Assert.Equal((PushEventBitMap)0x30, meter.GetPushFilter(T).Value);
                meter.Client.CloseConnection();
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void IndicationAndLcd_AreWrittenAndReadBack()
        {
            var indication = Meter.ReadIndication(T).Value;
            Assert.Equal(10u, indication.SwitchTime);
            Assert.Equal(new byte[] { 1, 2, 3 }, indication.Models.Select(model => model.Mode));
            Assert.Equal(LcdSettings.AutomaticOffSfterN, Meter.ReadLCDSettings(T).Value);

            indication.SwitchTime = 5;
            indication.Models.RemoveAt(0);
            Assert.True(Meter.SetIndication(indication, T).IsOk);
            Assert.True(Meter.WriteLCDSettings(LcdSettings.AlwaysOn, T).IsOk);

            var read = Meter.ReadIndication(T).Value;
            Assert.Equal(5u, read.SwitchTime);
            Assert.Equal(new byte[] { 2, 3 }, read.Models.Select(model => model.Mode));
            Assert.Equal(LcdSettings.AlwaysOn, Meter.ReadLCDSettings(T).Value);
        }

        [Fact]
        public void Spodes3Indication_IsWrittenAndReadBack()
        {
            var server = MeterStandInFixture.Start("meter-kf.json");
            try
            {
                var meter = ConnectKF(server);
                var indication = meter.ReadSpodes3Indication(T).Value;
                Assert.Equal(new[] { "0.0.1.0.0.255", "1.0.1.8.0.255", "1.0.32.7.0.255", "0.0.96.1.0.255", "1.0.2.8.0.255" }, indication.Models.Select(model => model.Mode));
                Assert.Equal(3, indication.Models.Count(model => model.CycleObis == "0.0.21.0.1.255"));

                indication.Models.RemoveAll(model => model.Mode == "1.0.32.7.0.255");
                indication.Models.Add(new Spodes3IndicationModeDataModel { CycleObis = "0.0.21.0.2.255", Mode = "1.0.32.7.0.255" });
                Assert.True(meter.SetSpodes3Indication(indication, T).IsOk);

                var read = meter.ReadSpodes3Indication(T).Value;
                Assert.Equal(new[] { "0.0.96.1.0.255", "1.0.2.8.0.255", "1.0.32.7.0.255" }, read.Models.Where(model => model.CycleObis == "0.0.21.0.2.255").Select(model => model.Mode));
                Assert.Equal(2, read.Models.Count(model => model.CycleObis == "0.0.21.0.1.255"));
                meter.Client.CloseConnection();
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
