// Stand-in for the communication set-up classes of Gurux.DLMS.Objects (HDLC, TCP/UDP, IPv4, MAC, GPRS, GSM, push).
using System;
using System.Collections.Generic;
using System.Linq;
using Gurux.DLMS.Enums;
using Gurux.DLMS.Objects.Enums;

namespace Gurux.DLMS.Objects
{
    public class GXDLMSHdlcSetup : GXDLMSObject
    {
        public GXDLMSHdlcSetup() : base(ObjectType.IecHdlcSetup, null) { }

        public BaudRate CommunicationSpeed { get; set; }
        public int InterCharachterTimeout { get; set; }
        public int InactivityTimeout { get; set; }
        public int DeviceAddress { get; set; }

        public override object GetValue(int index)
        {
            switch (index)
            {
                case 2: return CommunicationSpeed;
                case 7: return InterCharachterTimeout;
                case 8: return InactivityTimeout;
                case 9: return DeviceAddress;
            }
            return base.GetValue(index);
        }

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            switch (index)
            {
                case 2: CommunicationSpeed = (BaudRate)Convert.ToInt32(value); break;
                case 7: InterCharachterTimeout = Convert.ToInt32(value); break;
                case 8: InactivityTimeout = Convert.ToInt32(value); break;
                case 9: DeviceAddress = Convert.ToInt32(value); break;
                default: base.SetValue(settings, index, value); break;
            }
        }

        internal override object GetDlmsValue(int index, ref DataType type)
        {
            if (index == 2 || index >= 7 && index <= 9)
                type = index == 2 ? DataType.Enum : DataType.UInt16;
            return base.GetDlmsValue(index, ref type);
        }
    }

    public class GXDLMSTcpUdpSetup : GXDLMSObject
    {
        public GXDLMSTcpUdpSetup() : base(ObjectType.TcpUdpSetup, null) { }

        public ushort Port { get; set; }
        public int InactivityTimeout { get; set; }

        public override object GetValue(int index) => index == 2 ? Port : index == 6 ? (object)InactivityTimeout : base.GetValue(index);

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            if (index == 2)
                Port = Convert.ToUInt16(value);
            else if (index == 6)
                InactivityTimeout = Convert.ToInt32(value);
            else
                base.SetValue(settings, index, value);
        }

        internal override object GetDlmsValue(int index, ref DataType type)
        {
            if (index == 2 || index == 6)
                type = DataType.UInt16;
            return base.GetDlmsValue(index, ref type);
        }
    }

    public class GXDLMSIp4Setup : GXDLMSObject
    {
        public GXDLMSIp4Setup() : base(ObjectType.Ip4Setup, null) { }

        public string IPAddress { get; set; }
        public string SubnetMask { get; set; }
        public string GatewayIPAddress { get; set; }

        public override object GetValue(int index) => index == 3 ? IPAddress : index == 7 ? SubnetMask : index == 8 ? GatewayIPAddress : base.GetValue(index);

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            var text = value is uint ip ? string.Join(".", BitConverter.GetBytes(ip).Reverse()) : ToText(value);
            switch (index)
            {
                case 3: IPAddress = text; break;
                case 7: SubnetMask = text; break;
                case 8: GatewayIPAddress = text; break;
                default: base.SetValue(settings, index, value); break;
            }
        }

        internal override object GetDlmsValue(int index, ref DataType type)
        {
            if (index != 3 && index != 7 && index != 8)
                return base.GetDlmsValue(index, ref type);
            type = DataType.UInt32;
            return BitConverter.ToUInt32(System.Net.IPAddress.Parse((string)GetValue(index)).GetAddressBytes().Reverse().ToArray(), 0);
        }
    }

    public class GXDLMSMacAddressSetup : GXDLMSObject
    {
        public GXDLMSMacAddressSetup() : base(ObjectType.MacAddressSetup, null) { }

        public string MacAddress { get; set; }

        public override object GetValue(int index) => index == 2 ? MacAddress : base.GetValue(index);

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            if (index == 2)
                MacAddress = string.Join(":", ToOctets(value).Select(b => b.ToString("X2")));
            else
                base.SetValue(settings, index, value);
        }

        internal override object GetDlmsValue(int index, ref DataType type)
        {
            if (index == 2)
                return Convert.FromHexString(new string(MacAddress.Where(Uri.IsHexDigit).ToArray()));
            return base.GetDlmsValue(index, ref type);
        }
    }

    public class GXDLMSGprsSetup : GXDLMSObject
    {
        public GXDLMSGprsSetup() : base(ObjectType.GprsSetup, null) { }

        public string APN { get; set; }

        public override object GetValue(int index) => index == 2 ? APN : base.GetValue(index);

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            if (index == 2)
                APN = ToText(value);
            else
                base.SetValue(settings, index, value);
        }

        internal override object GetDlmsValue(int index, ref DataType type) => index == 2 ? ToOctets(APN) : base.GetDlmsValue(index, ref type);
    }

    public class GXDLMSGSMCellInfo
    {
        public byte SignalQuality { get; set; }
    }

    public class GXDLMSGSMDiagnostic : GXDLMSObject
    {
        public GXDLMSGSMDiagnostic() : base(ObjectType.GsmDiagnostic, null) { }

        public string Operator { get; set; }
        public GsmStatus Status { get; set; }
        public GsmCircuitSwitchStatus CircuitSwitchStatus { get; set; }
        public GXDLMSGSMCellInfo CellInfo { get; } = new GXDLMSGSMCellInfo();

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            switch (index)
            {
                case 2: Operator = ToText(value); break;
                case 3: Status = (GsmStatus)Convert.ToInt32(value); break;
                case 4: CircuitSwitchStatus = (GsmCircuitSwitchStatus)Convert.ToInt32(value); break;
                case 6: CellInfo.SignalQuality = Convert.ToByte(((object[])value)[2]); break;
                default: base.SetValue(settings, index, value); break;
            }
        }
    }

    public class RepetitionDelaySpodes
    {
        public ushort MinTime { get; set; }
        public ushort MaxTime { get; set; }
        public ushort ExpTime { get; set; }
    }

    public enum PushWorkMethod
    {
        Unconfirmed_RetryOnProtocolSupportLevelFailure,
        Unconfirmed_RetryOnSupportProtocolLevelConfirmationAbsence,
        Confirmed_RetryOnConfirmationAbsence
    }

    public class GXDLMSPushSetup : GXDLMSObject
    {
        public GXDLMSPushSetup() : base(ObjectType.PushSetup, null) { }

        public ServiceType Service { get; set; }
        public string Destination { get; set; }
        public MessageType Message { get; set; }
        public List<KeyValuePair<GXDateTime, GXDateTime>> CommunicationWindow { get; set; } = new List<KeyValuePair<GXDateTime, GXDateTime>>();
        public ushort RandomisationStartInterval { get; set; }
        public byte NumberOfRetries { get; set; }
        public ushort RepetitionDelay { get; set; }
        public RepetitionDelaySpodes RepetitionDelaySpodes { get; set; }
        public string Port { get; set; }
        public sbyte ClientSap { get; set; }
        public PushWorkMethod PushWorkMethod { get; set; }

        public override object GetValue(int index)
        {
            switch (index)
            {
                case 3: return new object[] { Service, Destination, Message };
                case 4: return CommunicationWindow;
                case 5: return RandomisationStartInterval;
                case 6: return NumberOfRetries;
                case 7: return RepetitionDelaySpodes ?? (object)RepetitionDelay;
                case 8: return Port;
                case 9: return ClientSap;
                case 11: return PushWorkMethod;
            }
            return base.GetValue(index);
        }

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            switch (index)
            {
                case 3:
                    var send = (object[])value;
                    Service = (ServiceType)Convert.ToInt32(send[0]);
                    Destination = ToText(send[1]);
                    Message = (MessageType)Convert.ToInt32(send[2]);
                    break;
                case 4: CommunicationWindow = ToArray(value, w => new KeyValuePair<GXDateTime, GXDateTime>((GXDateTime)w[0], (GXDateTime)w[1])).ToList(); break;
                case 5: RandomisationStartInterval = Convert.ToUInt16(value); break;
                case 6: NumberOfRetries = Convert.ToByte(value); break;
                case 7:
                    if (value is object[] delay)
                        RepetitionDelaySpodes = new RepetitionDelaySpodes { MinTime = Convert.ToUInt16(delay[0]), ExpTime = Convert.ToUInt16(delay[1]), MaxTime = Convert.ToUInt16(delay[2]) };
                    else
                        RepetitionDelay = Convert.ToUInt16(value);
                    break;
                case 8: Port = ToLogicalName(value); break;
                case 9: ClientSap = Convert.ToSByte(value); break;
                case 11: PushWorkMethod = (PushWorkMethod)Convert.ToInt32(value); break;
                default: base.SetValue(settings, index, value); break;
            }
        }

        internal override object GetDlmsValue(int index, ref DataType type)
        {
            switch (index)
            {
                case 3: return new object[] { (byte)Service, ToOctets(Destination), (byte)Message };
                case 4: return FromArray(CommunicationWindow, w => new object[] { w.Key, w.Value });
                case 7:
                    var d = RepetitionDelaySpodes;
                    return d != null ? new object[] { d.MinTime, d.ExpTime, d.MaxTime } : (object)RepetitionDelay;
                case 8: return ToBytes(Port);
                case 11: type = DataType.Enum; break;
            }
            return base.GetDlmsValue(index, ref type);
        }
    }
}
