// Stand-in for Gurux.Common and Gurux.Net (GXNet): a TCP client and server over plain sockets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Gurux.Common
{
    public class ReceiveParameters<T>
    {
        public object Eop { get; set; }
        public int Count { get; set; }
        public int WaitTime { get; set; } = -1;
        public T Reply { get; set; }
    }

    public class ConnectionEventArgs : EventArgs
    {
        public ConnectionEventArgs(string info) { Info = info; }
        public string Info { get; }
    }

    public delegate void ClientConnectedEventHandler(object sender, ConnectionEventArgs e);
}

namespace Gurux.Net
{
    using Gurux.Common;

    public enum NetworkType { Udp, Tcp }

    public class GXNet
    {
        private readonly Dictionary<string, TcpClient> _clients = new Dictionary<string, TcpClient>();
        private readonly List<byte> _received = new List<byte>();
        private TcpListener _listener;
        private TcpClient _client;

        public GXNet(NetworkType protocol, string hostName, int port)
        {
            HostName = hostName;
            Port = port;
        }

        public GXNet(NetworkType protocol, int port)
        {
            Port = port;
            Server = true;
        }

        public string HostName { get; }
        public int Port { get; private set; }
        public bool Server { get; }
        public bool IsOpen { get; private set; }
        public object Synchronous { get; } = new object();

        public event ClientConnectedEventHandler OnClientConnected;

        public void Open()
        {
            if (Server)
            {
                _listener = new TcpListener(IPAddress.Any, Port);
                _listener.Start();
                Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
                new Thread(AcceptLoop) { IsBackground = true }.Start(_listener);
            }
            else
            {
                _client = new TcpClient();
                _client.Connect(HostName, Port);
                new Thread(ReadLoop) { IsBackground = true }.Start(_client);
            }
            IsOpen = true;
        }

        public void Close()
        {
            IsOpen = false;
            _listener?.Stop();
            _listener = null;
            _client?.Close();
            _client = null;
            lock (_clients)
            {
                foreach (var c in _clients.Values) c.Close();
                _clients.Clear();
            }
            lock (_received) _received.Clear();
        }

        public void DisconnectClient(string address)
        {
            lock (_clients)
            {
                if (_clients.TryGetValue(address, out var c))
                {
                    c.Close();
                    _clients.Remove(address);
                }
            }
        }

        public void Send(object data, string receiver)
        {
            var bytes = data as byte[] ?? System.Text.Encoding.ASCII.GetBytes(data.ToString());
            TcpClient target = _client;
            if (Server)
                lock (_clients)
                    target = receiver != null && _clients.TryGetValue(receiver, out var c) ? c : _clients.Values.FirstOrDefault();
            if (target == null)
                throw new InvalidOperationException("Connection is not open.");
            target.GetStream().Write(bytes, 0, bytes.Length);
        }

        public bool Receive<T>(ReceiveParameters<T> args)
        {
            var deadline = args.WaitTime < 0 ? DateTime.MaxValue : DateTime.Now.AddMilliseconds(args.WaitTime);
            lock (_received)
            {
                while (true)
                {
                    int end = FindEnd(args);
                    if (end > 0)
                    {
                        var bytes = _received.Take(end).ToArray();
                        _received.RemoveRange(0, end);
                        args.Reply = (T)(object)bytes;
                        return true;
                    }
                    var left = deadline - DateTime.Now;
                    if (left <= TimeSpan.Zero || !IsOpen)
                        return false;
                    Monitor.Wait(_received, left > TimeSpan.FromSeconds(1) ? TimeSpan.FromSeconds(1) : left);
                }
            }
        }

        private int FindEnd<T>(ReceiveParameters<T> args)
        {
            if (args.Eop != null)
            {
                int i = _received.IndexOf(Convert.ToByte(args.Eop));
                return i + 1;
            }
            return args.Count > 0 && _received.Count >= args.Count ? args.Count : 0;
        }

        private void AcceptLoop(object state)
        {
            var listener = (TcpListener)state;
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    var info = client.Client.RemoteEndPoint.ToString();
                    lock (_clients) _clients[info] = client;
                    new Thread(ReadLoop) { IsBackground = true }.Start(client);
                    OnClientConnected?.Invoke(this, new ConnectionEventArgs(info));
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void ReadLoop(object state)
        {
            var client = (TcpClient)state;
            var buffer = new byte[4096];
            try
            {
                var stream = client.GetStream();
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    lock (_received)
                    {
                        _received.AddRange(buffer.Take(n));
                        Monitor.PulseAll(_received);
                    }
            }
            catch (Exception) { }
        }
    }
}
