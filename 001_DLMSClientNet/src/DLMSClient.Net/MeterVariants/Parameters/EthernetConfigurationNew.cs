namespace DLMSClient.Net
{
    /// <summary>
    /// Режим работы Ethernet
    /// </summary>
    public enum EthernetMode
    {
        Disabled,
        ServerMeter,
        ClientVirtualMeter,
        server1server2,
        client1server2,
        server1client2,
        client1client2
    }

    /// <summary>
    /// Конфигурация Ethernet
    /// </summary>
    public class EthernetConfigurationNew
    {
        public string Mac { get; set; }
        public EthernetMode Mode { get; set; }
        public bool IsSecondSocketSupported { get; set; }
        public CommonEthernetIp4Setup CommonEthernetIp4Setup { get; set; }
        public CommonEthernetTcpUdpSetup CommonEthernetTcpUdpSetup { get; set; }
        public EthernetHdlcSetup HdlcSetup { get; set; }
        public EthernetSocketSetup FirstSocket { get; set; }
        public EthernetSocketSetup SecondSocket { get; set; }
    }

    public class CommonEthernetIp4Setup
    {
        public string IpAdress { get; set; }
        public string IpGatewayAdress { get; set; }
        public string SubnetMask { get; set; }
    }

    public class CommonEthernetTcpUdpSetup
    {
        public ushort PortOfIncomingConnections { get; set; }
        public int TcpInactivityTimeoutServerMode { get; set; }
    }

    public class EthernetHdlcSetup
    {
        public int InterCharachterTimeout { get; set; }
        public int InterFrameTimeout { get; set; }
    }

    public class EthernetSocketSetup
    {
        public SocketIpSetup SocketIpSetup { get; set; }
        public SocketTcpUdpSetup SocketTcpUdpSetup { get; set; }
    }

    public class SocketIpSetup
    {
        public string IpAdressOfRemoteServer { get; set; }
    }

    public class SocketTcpUdpSetup
    {
        public ushort PortOfRemoteServer { get; set; }
        public int TcpInactivityTimeoutOfRemote { get; set; }
    }
}
