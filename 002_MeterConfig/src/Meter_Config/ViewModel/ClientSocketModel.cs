/*
 * Holds the remote server's port, IP address and TCP inactivity timeout for binding. Each setter
 * raises change notification, and nothing here checks the values.
 */
using GalaSoft.MvvmLight;

namespace Meter_Config.ViewModel
{
    public class ClientSocketModel : ObservableObject
    {
        /// <summary>
        /// The unsigned 16-bit type limits the port to 0–65535.
        /// </summary>
        ushort _portOfRemoteServer;

        public ushort PortOfRemoteServer
        {
            get { return _portOfRemoteServer; }
            set
            {
                Set(nameof(PortOfRemoteServer), ref _portOfRemoteServer, value);
            }
        }
        
        string _ipAdressOfRemoteServer;

        public string IpAdressOfRemoteServer
        {
            get { return _ipAdressOfRemoteServer; }
            set
            {
                Set(nameof(IpAdressOfRemoteServer), ref _ipAdressOfRemoteServer, value);
            }
        }
        
        int _tcpInactivityTimeoutOfRemote;

        public int TcpInactivityTimeoutOfRemote
        {
            get { return _tcpInactivityTimeoutOfRemote; }
            set
            {
                Set(nameof(TcpInactivityTimeoutOfRemote), ref _tcpInactivityTimeoutOfRemote, value);
            }
        }
    }
}
