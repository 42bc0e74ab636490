using System;
using DLMSClient.Net;
using DLMSClient.Net.MeterVariants;
using Xunit;

namespace Meter_Config.Tests
{
    public class MeterConnectionTests : MeterTestBase
    {
        public MeterConnectionTests(MeterStandInFixture fixture) : base(fixture) { }

        [Fact]
        public void Connect_IdentifiesStemMeterByTypeAndVersion()
        {
            var reader = Connect(AccessType.ReaderAccess, MeterStandInFixture.ReaderPassword);
            reader.Client.CloseConnection();

            Assert.IsType<StemMeter>(Meter);
            Assert.IsType<StemMeter>(reader);
            Assert.Equal(768u, Meter.MeterType);
            Assert.Equal(new Version(5, 7, 15, 0), Meter.MeterVersion.MiVersion);
            Assert.True(Meter.IsTimeZoneSupported && Meter.IsTamperSupported && Meter.IsThersholdsSupported);
        }

        [Fact]
        public void Connect_WrongPassword_IsRefused()
        {
            var client = NewClient(AccessType.ReaderAccess, "00000000");
            Assert.Throws<PasswordError>(() => BaseMeter.TryToConnectAndGetMeter(client, T));
            client.CloseConnection();
        }
    }
}
