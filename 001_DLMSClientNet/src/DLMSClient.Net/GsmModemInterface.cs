using System;
using System.Text;
using System.Threading;
using Gurux.Common;

namespace DLMSClient.Net
{
    public class GsmModemInterface : ComInterface
    {
        private readonly string _phoneNumber;

        public GsmModemInterface(string portName, int speed, string phoneNumber) : base(portName, speed, false)
        {
            _phoneNumber = phoneNumber;
        }

        public override string LinkDescription => "GSM " + _phoneNumber;

        public override bool Open()
        {
            if (IsOpen)
                return true;
            base.Open();
            Command("AT", "OK", 3000);
            Command("ATD" + _phoneNumber, "CONNECT", 60000);
            return true;
        }

        public override void Close()
        {
            if (!IsOpen)
                return;
            Thread.Sleep(1000);
            Send(Encoding.ASCII.GetBytes("+++"));
            Thread.Sleep(1000);
            Send(Encoding.ASCII.GetBytes("ATH\r"));
            base.Close();
        }

        private void Command(string command, string expected, int timeout)
        {
            Send(Encoding.ASCII.GetBytes(command + "\r"));
            var deadline = DateTime.Now.AddMilliseconds(timeout);
            while (DateTime.Now < deadline)
            {
                var p = new ReceiveParameters<byte[]> { Eop = (byte)'\n', WaitTime = (int)(deadline - DateTime.Now).TotalMilliseconds };
                if (!Recieve(p))
                    break;
                var line = Encoding.ASCII.GetString(p.Reply).Trim();
                if (line.StartsWith(expected))
                    return;
                if (line.StartsWith("NO CARRIER") || line.StartsWith("BUSY") || line.StartsWith("NO ANSWER") || line.StartsWith("ERROR"))
                    throw new Exception(line);
            }
            throw new TimeoutException("Нет ответа от модема");
        }
    }
}
