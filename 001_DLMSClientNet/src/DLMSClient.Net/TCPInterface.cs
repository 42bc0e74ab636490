/*
 * Implements ILinkInterface over a Gurux GXNet TCP connection, either opened toward a host or
 * listening on a local port. Send and Recieve both take the GXNet Synchronous lock and log through
 * the optional logger. Each raises the Link event with its own state before the transfer and with
 * None afterwards, also on failure before rethrowing.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Gurux.Common;
using Gurux.Net;

namespace DLMSClient.Net
{
    public class TCPInterface : ILinkInterface
    {
        private LinkState state;
        private ILogger _logger;

        public GXNet Net { get; private set; }
        /// <summary>
        /// When set, Ip names the client that Send targets and Close disconnects, and it replaces
        /// the host and port in LinkDescription.
        /// </summary>
        public string Ip { get; set; } = null;

        public TCPInterface(string host, int speed)
        {
            this.Net = new GXNet(NetworkType.Tcp, host, speed);
        }

        public TCPInterface(int port)
        {
            this.Net = new GXNet(NetworkType.Tcp, port);
        }

        public void SetLogger(ILogger logger)
        {
            this._logger = logger;
        }

        public bool IsOpen
        {
            get { return this.Net.IsOpen; }
        }

        public string LinkDescription
        {
            // ?? binds looser than +, so the result is either Ip alone or "host : port".
            get { return this.Ip ?? this.Net.HostName + " : " + this.Net.Port; }
        }

        public void InitInterface()
        {
        }

        public delegate void LinkStateHandler(LinkState link);

        public event LinkStateHandler Link;

        /// <summary>
        /// When Ip is set, that client is disconnected before the connection closes. If the
        /// connection is not open, nothing happens.
        /// </summary>
        public void Close()
        {
            if (this.Net.IsOpen)
            {
                Debug.WriteLine("Net close");
                if (this.Ip != null)
                {
                    this.Net.DisconnectClient(this.Ip);
                    this.Net.Close();
                    Debug.WriteLine("Net disposed");
                }
                else
                    this.Net.Close();
            }
        }

        /// <summary>
        /// Always returns true. A failure inside Net.Open surfaces as an exception instead.
        /// </summary>
        public bool Open()
        {
            if (!this.Net.IsOpen)
            {
                lock (this.Net.Synchronous)
                {
                    this.Net.Open();
                }
            }

            return true;
        }

        public bool Recieve(ReceiveParameters<byte[]> p)
        {
            try
            {
                this.Link?.Invoke(LinkState.Recieve);

                lock (this.Net.Synchronous)
                {
                    // Wakes any thread waiting on the Synchronous monitor before this thread
                    // blocks in Receive.
                    Monitor.PulseAll(this.Net.Synchronous);

                    var res = this.Net.Receive(p);

                    this._logger?.LogRecieve(p.Reply);
                    this.Link?.Invoke(LinkState.None);

                    return res;
                }
            }
            catch (Exception)
            {
                this.Link?.Invoke(LinkState.None);
                throw;
            }
        }

        public void Send(byte[] data)
        {
            try
            {
                this.Link?.Invoke(LinkState.Send);

                lock (this.Net.Synchronous)
                {
                    this._logger?.LogSend(data);
                    // Passes Ip as the receiver, which is null when no Ip is set.
                    this.Net.Send(data, this.Ip);
                    this.Link?.Invoke(LinkState.None);
                }
            }
            catch (Exception)
            {
                this.Link?.Invoke(LinkState.None);
                throw;
            }
        }


        public void SendSnrm(byte[] data)
        {
        }
    }
}
