// Plain stand-in for the RF dongle link: the dongle's own protocol is not known, so the meter is chosen with an "ADDR <number>" line over its serial port.
using System.Text;

namespace DLMSClient.Net
{
    public class DongleInterface : ComInterface
    {
        public static uint meterNumber;

        public DongleInterface(string portName) : base(portName, 9600, false)
        {
        }

        public override string LinkDescription => "RF " + Port.PortName + " : " + meterNumber;

        public override void InitInterface()
        {
            base.InitInterface();
            Send(Encoding.ASCII.GetBytes("ADDR " + meterNumber + "\r\n"));
        }
    }
}
