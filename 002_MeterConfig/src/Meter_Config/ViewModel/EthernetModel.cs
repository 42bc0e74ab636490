/*
 * Holds a meter's Ethernet settings for binding in the UI and converts them to and from
 * EthernetConfigurationNew. The configuration constructor copies every field from a device
 * configuration. It also picks the mode label list and the second-socket visibility by whether the
 * device supports two sockets. ToEthernetConfiguration builds a new configuration from the bound
 * values. The mode is kept as a display label and mapped to an EthernetMode through one of two
 * static dictionaries, chosen by the same support flag, so that flag has to be set before
 * ModeString is used.
 */
using DLMSClient.Net;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Meter_Config.ViewModel
{
    [JsonObject]
    public class EthernetModel : ObservableObject
    {
        private int _interCharachterTimeout;
        private int _interFrameTimeout;
        private string _mac;
        private ushort _portOfIncomingConnections;
        private string _ipAdress;
        private string _ipGatewayAdress;
        private string _subnetMask;
        private string _mode;
        private Visibility _remoteServerVisibility;
        private int _tcpInactivityTimeout;

        public string Mac
        {
            get { return _mac; }
            set { Set(ref _mac, value); }
        }
        public ushort PortOfIncomingConnections
        {
            get { return _portOfIncomingConnections; }
            set { Set(ref _portOfIncomingConnections, value); }
        }
        public string IpAdress
        {
            get { return _ipAdress; }
            set { Set(ref _ipAdress, value); }
        }
        public string IpGatewayAdress
        {
            get { return _ipGatewayAdress; }
            set { Set(ref _ipGatewayAdress, value); }
        }
        public string SubnetMask
        {
            get { return _subnetMask; }
            set { Set(ref _subnetMask, value); }
        }
        Visibility secondSocketVisibility;
        public Visibility SecondSocketVisibility
        {
            get { return secondSocketVisibility; }
            set { Set(ref secondSocketVisibility, value); }
        }

        public int TcpInactivityTimeout
        {
            get { return _tcpInactivityTimeout; }
            set { Set(ref _tcpInactivityTimeout, value); }
        }

        /// <summary>
        /// Created at construction so the configuration constructor can write into the socket
        /// properties without null checks.
        /// </summary>
        ClientSocketModel clientSocketOne = new ClientSocketModel();
        public ClientSocketModel ClientSocketOne
        {
            get { return clientSocketOne; }
            set { Set(ref clientSocketOne, value); }
        }

        ClientSocketModel clientSocketTwo = new ClientSocketModel();
        public ClientSocketModel ClientSocketTwo
        {
            get { return clientSocketTwo; }
            set { Set(ref clientSocketTwo, value); }
        }

        /// <summary>
        /// Decides which dictionary GetSelectedMode uses to map labels to modes. Only the
        /// configuration constructor sets it, so an instance from the parameterless constructor
        /// looks labels up in OldModesDictionary.
        /// </summary>
        bool _isSecondSocketSupported = false;

        public EthernetModel()
        {

        }

        /// <summary>
        /// Expects the configuration, its FirstSocket, both common setups and HdlcSetup to be
        /// non-null. Only SecondSocket is checked; when it is null, ClientSocketTwo keeps its
        /// initial values.
        /// </summary>
        public EthernetModel(EthernetConfigurationNew configuration)
        {
            // Assigned first because the ModeString setter below resolves the label through
            // GetSelectedMode, which reads this flag.
            _isSecondSocketSupported = configuration.IsSecondSocketSupported;
            SecondSocketVisibility = _isSecondSocketSupported? Visibility.Visible : Visibility.Collapsed;
            Modes = _isSecondSocketSupported? FullModesDictionary.Keys.ToList() : OldModesDictionary.Keys.ToList();

            Mac = configuration.Mac;
            IpAdress = configuration.CommonEthernetIp4Setup.IpAdress;
            SubnetMask = configuration.CommonEthernetIp4Setup.SubnetMask;
            IpGatewayAdress = configuration.CommonEthernetIp4Setup.IpGatewayAdress;
            PortOfIncomingConnections = configuration.CommonEthernetTcpUdpSetup.PortOfIncomingConnections;

            InterCharachterTimeout = configuration.HdlcSetup.InterCharachterTimeout;
            InterFrameTimeout = configuration.HdlcSetup.InterFrameTimeout;

            // Reverse lookup from mode value to label. FirstOrDefault on a dictionary yields a
            // default pair when nothing matches, so an unknown mode gives a null ModeString, which
            // GetSelectedMode then treats as Disabled. For example, client1server2 on a two-socket
            // device picks the second key of FullModesDictionary.
            if(_isSecondSocketSupported)
                ModeString = FullModesDictionary.FirstOrDefault(mode => mode.Value.Equals(configuration.Mode)).Key;
            else
                ModeString = OldModesDictionary.FirstOrDefault(mode => mode.Value.Equals(configuration.Mode)).Key;

            ClientSocketOne.IpAdressOfRemoteServer = configuration.FirstSocket.SocketIpSetup.IpAdressOfRemoteServer;
            ClientSocketOne.PortOfRemoteServer = configuration.FirstSocket.SocketTcpUdpSetup.PortOfRemoteServer;
            ClientSocketOne.TcpInactivityTimeoutOfRemote = configuration.FirstSocket.SocketTcpUdpSetup.TcpInactivityTimeoutOfRemote;

            if (configuration.SecondSocket != null)
            {
                ClientSocketTwo.IpAdressOfRemoteServer = configuration.SecondSocket.SocketIpSetup.IpAdressOfRemoteServer;
                ClientSocketTwo.PortOfRemoteServer = configuration.SecondSocket.SocketTcpUdpSetup.PortOfRemoteServer;
                ClientSocketTwo.TcpInactivityTimeoutOfRemote = configuration.SecondSocket.SocketTcpUdpSetup.TcpInactivityTimeoutOfRemote;
            }

            TcpInactivityTimeout = configuration.CommonEthernetTcpUdpSetup.TcpInactivityTimeoutServerMode;
        }

        public int InterCharachterTimeout
        {
            get { return _interCharachterTimeout; }
            set { Set(ref _interCharachterTimeout, value); }
        }
        public int InterFrameTimeout
        {
            get { return _interFrameTimeout; }
            set { Set(ref _interFrameTimeout, value); }
        }
        /// <summary>
        /// Every assignment raises change notification and then runs UpdateVisibility.
        /// </summary>
        public string ModeString
        {
            get { return _mode; }
            set
            {
                Set(nameof(ModeString), ref _mode, value);
                UpdateVisibility();
            }
        }
        /// <summary>
        /// Starts as the full four-label list; the configuration constructor replaces it with the
        /// list that matches the device.
        /// </summary>
        private List<string> modes = FullModesDictionary.Keys.ToList();
        public List<string> Modes {
            get { return modes; }
            set{ Set(ref modes, value); }
        }

        public Visibility RemoteServerVisibility
        {
            get { return _remoteServerVisibility; }
            set { Set(ref _remoteServerVisibility, value); }
        }

        private void UpdateVisibility()
        {
            EthernetMode selectedMode = GetSelectedMode();
        }
        /// <summary>
        /// Maps the current label to an EthernetMode through the dictionary chosen by the support
        /// flag. A null label, or one missing from that dictionary, returns Disabled, even though
        /// FullModesDictionary has no Disabled entry.
        /// </summary>
        private EthernetMode GetSelectedMode()
        {
            if (_isSecondSocketSupported)
            {
                return ModeString is null || !FullModesDictionary.ContainsKey(ModeString) ? EthernetMode.Disabled : FullModesDictionary[ModeString];
            }
            else
            {
                return ModeString is null || !OldModesDictionary.ContainsKey(ModeString) ? EthernetMode.Disabled : OldModesDictionary[ModeString];
            }
        }

        /// <summary>
        /// Builds a fresh configuration from the bound values, with Mode derived from the label.
        /// Both socket blocks are always filled; the second is taken from ClientSocketTwo whatever
        /// the support flag is.
        /// </summary>
        internal EthernetConfigurationNew ToEthernetConfiguration()
        {
            return new EthernetConfigurationNew
            {
                Mode = GetSelectedMode(),
                Mac = Mac,
                CommonEthernetIp4Setup = new CommonEthernetIp4Setup
                {
                    IpAdress = IpAdress,
                    IpGatewayAdress = IpGatewayAdress,
                    SubnetMask = SubnetMask,
                },
                CommonEthernetTcpUdpSetup = new CommonEthernetTcpUdpSetup
                {
                    PortOfIncomingConnections = PortOfIncomingConnections,
                    TcpInactivityTimeoutServerMode = TcpInactivityTimeout
                },

                HdlcSetup = new EthernetHdlcSetup
                {
                    InterCharachterTimeout = InterCharachterTimeout,
                    InterFrameTimeout = InterFrameTimeout
                },

                FirstSocket = new EthernetSocketSetup
                {
                    SocketIpSetup = new SocketIpSetup
                    {
                        IpAdressOfRemoteServer = ClientSocketOne.IpAdressOfRemoteServer,
                    },
                    SocketTcpUdpSetup = new SocketTcpUdpSetup
                    {
                        PortOfRemoteServer = ClientSocketOne.PortOfRemoteServer,
                        TcpInactivityTimeoutOfRemote = ClientSocketOne.TcpInactivityTimeoutOfRemote
                    }
                },
                SecondSocket = new EthernetSocketSetup
                {
                    SocketIpSetup = new SocketIpSetup
                    {
                        IpAdressOfRemoteServer = ClientSocketTwo.IpAdressOfRemoteServer,
                    },
                    SocketTcpUdpSetup = new SocketTcpUdpSetup
                    {
                        PortOfRemoteServer = ClientSocketTwo.PortOfRemoteServer,
                        TcpInactivityTimeoutOfRemote = ClientSocketTwo.TcpInactivityTimeoutOfRemote
                    }
                }
            };
        }
        /// <summary>
        /// Returns false only when the incoming-connections port equals 2404; every other value,
        /// including 0, passes.
        /// </summary>
        public bool IsPortValid()
        {
            return !(PortOfIncomingConnections == 2404);
        }

        /// <summary>
        /// Labels offered when the device supports a second socket, one for each combination of
        /// client and server roles on the two sockets. Its keys also fill Modes in that case.
        /// </summary>
        public  static readonly Dictionary<string, EthernetMode> FullModesDictionary
                                  = new Dictionary<string, EthernetMode>()
        {
            { "сокет №1 сервер, сокет №2 сервер", EthernetMode.server1server2},
            { "сокет №1 клиент, сокет №2 сервер" , EthernetMode.client1server2},
            { "сокет №1 сервер, сокет №2 клиент" , EthernetMode.server1client2},
            { "сокет №1 клиент, сокет №2 клиент" , EthernetMode.client1client2}
        };
        /// <summary>
        /// Labels for single-socket devices. It includes Disabled, the same value GetSelectedMode
        /// falls back to for an unknown label.
        /// </summary>
        public  static readonly Dictionary<string, EthernetMode> OldModesDictionary
                          = new Dictionary<string, EthernetMode>()
        {
            { "Выключено", EthernetMode.Disabled},
            { "Сервер" , EthernetMode.ServerMeter},
            { "Клиент" , EthernetMode.ClientVirtualMeter}
        };
    }
}
