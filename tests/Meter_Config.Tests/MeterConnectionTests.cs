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

        /// <summary>
        /// The meter type written into the meter picks the variant on the next connection; of these only WSThreePhase offers the automatic switch-on count
        /// </summary>
        [Fact]
        public void Connect_CreatesTheVariantOfTheMeterType()
        {
            var server = MeterStandInFixture.Start("meter-kf.json");
            foreach (var (meterType, variant) in new[] { (1280u, typeof(N500Meter)), (1536u, typeof(WSThreePhase)), (512u, typeof(MELMEVANSinglePhase)) })
            {
                var meter = Connect(port: server.Port);
                Assert.True(meter.Client.WriteData("0.0.96.1.1.255", meterType, T).IsOk);
                meter.Client.CloseConnection();
                meter = Connect(port: server.Port);
                meter.Client.CloseConnection();
                Assert.IsType(variant, meter);
                Assert.Equal(variant == typeof(WSThreePhase), meter.IsCountOfAutomaticSwitchOnSupported);
            }
            server.Stop();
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
