using DLMSClient.Net;
using DLMSClient.Net.MeterVariants;
using Gurux.DLMS.Enums;
using Gurux.DLMS.Objects;
using Gurux.DLMS.Objects.Enums;
using Xunit;

namespace Meter_Config.Tests
{
    public class MeterInterfaceTests : MeterTestBase
    {
        public MeterInterfaceTests(MeterStandInFixture fixture) : base(fixture) { }

        private object Read(ObjectType type, string obis, int attribute)
        {
            return Meter.Client.GetUpdatedValue(new MeterObject(Meter.Client.ParsedObjects.FindByLN(type, obis), attribute), T);
        }

        [Fact]
        public void HdlcSetup_IsWrittenAndReadBack()
        {
            const string rs485 = "0.2.22.0.0.255";
            Assert.Equal(BaudRate.Baudrate9600, (BaudRate)Read(ObjectType.IecHdlcSetup, rs485, 2));
            var configuration = new HdlcConfiguration { Obis = rs485, CommunicationSpeed = BaudRate.Baudrate19200, DeviceAddress = 17, InterCharachterTimeout = 30, InactivityTimeout = 150 };

            Assert.True(Meter.WriteHdlcSetup(new[] { configuration }, T).IsOk);

            Assert.Equal(BaudRate.Baudrate19200, (BaudRate)Read(ObjectType.IecHdlcSetup, rs485, 2));
            Assert.Equal((17, 30, 150), ((int)Read(ObjectType.IecHdlcSetup, rs485, 9), (int)Read(ObjectType.IecHdlcSetup, rs485, 7), (int)Read(ObjectType.IecHdlcSetup, rs485, 8)));
        }

        [Fact]
        public void OptoPortTimeouts_AreWrittenAndReadBack()
        {
            var opto = Meter.GetOptoSettings(T).Value;
            Assert.Equal((25, 120), (opto.InterCharachterTimeout, opto.InactivityTimeout));

            Assert.True(Meter.WriteHdlcSetupForOpto(90, 20, T).IsOk);

            opto = Meter.GetOptoSettings(T).Value;
            Assert.Equal((20, 90), (opto.InterCharachterTimeout, opto.InactivityTimeout));
        }

        [Fact]
        public void EthernetConfiguration_IsWrittenAndReadBack()
        {
            var ethernet = Meter.ReadEthernetConfiguration(T);
            Assert.True(ethernet.IsOk);
            var config = ethernet.Value;
            Assert.Equal(("192.168.1.100", "255.255.255.0", "192.168.1.1"), (config.CommonEthernetIp4Setup.IpAdress, config.CommonEthernetIp4Setup.SubnetMask, config.CommonEthernetIp4Setup.IpGatewayAdress));
            Assert.Equal(("192.168.1.1", (ushort)4059), (config.FirstSocket.SocketIpSetup.IpAdressOfRemoteServer, config.FirstSocket.SocketTcpUdpSetup.PortOfRemoteServer));
            Assert.Equal(EthernetMode.ServerMeter, config.Mode);
            Assert.True(config.IsSecondSocketSupported);

            config.CommonEthernetIp4Setup.IpAdress = "10.0.0.5";
            config.SecondSocket.SocketTcpUdpSetup.PortOfRemoteServer = 5000;
            config.Mode = EthernetMode.client1server2;
            Assert.True(Meter.WriteEthernetConfiguration(config, T).IsOk);

            var read = Meter.ReadEthernetConfiguration(T).Value;
            Assert.Equal(("10.0.0.5", (ushort)5000, EthernetMode.client1server2), (read.CommonEthernetIp4Setup.IpAdress, read.SecondSocket.SocketTcpUdpSetup.PortOfRemoteServer, read.Mode));
            Assert.Equal(config.Mac, read.Mac);
        }

        [Fact]
        public void GsmConfiguration_IsWrittenAndReadBackAndModemReset()
        {
            var gsm = Meter.GetGsmInfo(T);
            Assert.True(gsm.IsOk);
            Assert.Equal(("internet", "gdata", "MTS", "+79000000000", ModemMode.TcpIp), (gsm.Value.Apn, gsm.Value.ApnUser, gsm.Value.Operator, gsm.Value.SmsCenter, gsm.Value.Mode));
            Assert.Equal(("10.0.0.2", "10.0.0.1"), (gsm.Value.ClientIP, gsm.Value.ServerIP));

            var configuration = new GsmConfiguration { APN = "iot", ApnUser = "u", ApnPassword = "p", ClientIP = "10.1.1.2", SmsCenter = "+79001112233", Mode = ModemMode.TcpIp, Port = 5050, InterCharachterTimeout = 40, InterFrameTimeout = 200 };
            Assert.True(Meter.WriteGSMConfiguration(configuration, T).IsOk);
            Assert.True(Meter.ResetGSM(T).IsOk);

            var read = Meter.GetGsmInfo(T).Value;
            Assert.Equal(("iot", "p", "10.1.1.2", "+79001112233", (ushort)5050, 40, 200),
                (read.Apn, read.ApnPassword, read.ClientIP, read.SmsCenter, read.Port, read.InterCharachterTimeout, read.InterFrameTimeout));
            Assert.Equal((byte)1, Meter.Client.ReadData<byte>("0.128.6.0.2.255", T).Value);
        }

        [Fact]
        public void GatewayConfiguration_IsWrittenAndReadBack()
        {
            Assert.True(Meter.WriteGatewayConfiguration(GatewayType.GsmOverRs485Port2, 120, T).IsOk);

            Assert.Equal(GatewayType.GsmOverRs485Port2, (GatewayType)(byte)Read(ObjectType.Data, "0.0.166.0.2.255", 2));
            Assert.Equal(120u, (uint)Read(ObjectType.Data, "0.0.166.0.3.255", 2));
        }
    }
}
