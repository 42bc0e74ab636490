using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using Gurux.Common;

namespace DLMSClient.Net
{
    public class ComInterface : ILinkInterface
    {
        private static readonly int[] StandardSpeeds = { 300, 600, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
        protected readonly SerialPort Port;
        private readonly int _speed;
        private readonly bool _optical;
        private ILogger _logger;

        public ComInterface(string portName, int speed, bool optical)
        {
            Port = new SerialPort(portName, speed, Parity.None, 8, StopBits.One);
            _speed = speed;
            _optical = optical;
        }

        public static string[] GetPorts()
        {
            return SerialPort.GetPortNames();
        }

        public static int[] GetPortSpeeds(string portName)
        {
            var result = new List<int>();
            try
            {
                using (var port = new SerialPort(portName))
                {
                    port.Open();
                    foreach (var speed in StandardSpeeds)
                    {
                        try
                        {
                            port.BaudRate = speed;
                            result.Add(speed);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return result.ToArray();
        }

        public event TCPInterface.LinkStateHandler Link;

        public bool IsOpen => Port.IsOpen;

        public virtual string LinkDescription => Port.PortName + " : " + Port.BaudRate;

        public void SetLogger(ILogger logger)
        {
            _logger = logger;
        }

        public virtual bool Open()
        {
            if (!Port.IsOpen)
                Port.Open();
            return true;
        }

        public virtual void Close()
        {
            if (Port.IsOpen)
                Port.Close();
        }

        public virtual void InitInterface()
        {
            Port.DiscardInBuffer();
            if (!_optical)
                return;
            Port.BaudRate = 300;
            Port.DataBits = 7;
            Port.Parity = Parity.Even;
            Send(Encoding.ASCII.GetBytes("/?!\r\n"));
            var p = new ReceiveParameters<byte[]> { Eop = (byte)'\n', WaitTime = 3000 };
            if (!Recieve(p))
                throw new TimeoutException("Нет ответа от ПУ");
            var identification = Encoding.ASCII.GetString(p.Reply);
            var speedIndex = identification.Length > 4 ? identification[4] - '0' : 5;
            var speed = speedIndex >= 0 && speedIndex < 7 ? StandardSpeeds[speedIndex] : _speed;
            Send(Encoding.ASCII.GetBytes("\u00062" + (char)('0' + Array.IndexOf(StandardSpeeds, speed)) + "2\r\n"));
            Thread.Sleep(300);
            Port.BaudRate = speed;
            Port.DataBits = 8;
            Port.Parity = Parity.None;
        }

        public void Send(byte[] data)
        {
            try
            {
                Link?.Invoke(LinkState.Send);
                _logger?.LogSend(data);
                Port.Write(data, 0, data.Length);
            }
            finally
            {
                Link?.Invoke(LinkState.None);
            }
        }

        public void SendSnrm(byte[] data)
        {
            Send(data);
        }

        public bool Recieve(ReceiveParameters<byte[]> p)
        {
            var data = new List<byte>();
            try
            {
                Link?.Invoke(LinkState.Recieve);
                Port.ReadTimeout = p.WaitTime < 0 ? SerialPort.InfiniteTimeout : p.WaitTime;
                while (!(p.Eop != null && data.Count > 0 && data.Last() == Convert.ToByte(p.Eop)) && !(p.Count > 0 && data.Count >= p.Count))
                    data.Add((byte)Port.ReadByte());
                p.Reply = data.ToArray();
                _logger?.LogRecieve(p.Reply);
                return true;
            }
            catch (TimeoutException)
            {
                return false;
            }
            finally
            {
                Link?.Invoke(LinkState.None);
            }
        }
    }
}
