// Stand-in for the COSEM interface classes of Gurux.DLMS.Objects that the code uses (typed views over attribute values).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Gurux.DLMS.Enums;
using Gurux.DLMS.Objects.Enums;

namespace Gurux.DLMS.Objects
{
    public class GXDLMSObject
    {
        private readonly Dictionary<int, object> _values = new Dictionary<int, object>();
        private readonly Dictionary<int, DataType> _types = new Dictionary<int, DataType>();

        public GXDLMSObject() { }

        public GXDLMSObject(ObjectType objectType, string logicalName)
        {
            ObjectType = objectType;
            LogicalName = logicalName;
        }

        public ObjectType ObjectType { get; set; }
        public string LogicalName { get; set; }

        public void SetDataType(int index, DataType type) => _types[index] = type;

        public DataType GetDataType(int index) => _types.TryGetValue(index, out var type) ? type : DataType.None;

        public virtual object GetValue(int index) => index == 1 ? LogicalName : _values.TryGetValue(index, out var value) ? value : null;

        internal virtual void SetValue(GXDLMSSettings settings, int index, object value)
        {
            if (index == 1)
                LogicalName = ToLogicalName(value);
            else
                _values[index] = value;
        }

        internal virtual object GetDlmsValue(int index, ref DataType type) => index == 1 ? ToBytes(LogicalName) : GetValue(index);

        public static GXDLMSObject Create(ObjectType type, string logicalName)
        {
            GXDLMSObject result;
            switch (type)
            {
                case ObjectType.Register:
                case ObjectType.ExtendedRegister: result = new GXDLMSRegister(); break;
                case ObjectType.DemandRegister: result = new GXDLMSDemandRegister(); break;
                case ObjectType.ProfileGeneric: result = new GXDLMSProfileGeneric(); break;
                case ObjectType.Clock: result = new GXDLMSClock(); break;
                case ObjectType.ScriptTable: result = new GXDLMSScriptTable(); break;
                case ObjectType.SpecialDaysTable: result = new GXDLMSSpecialDaysTable(); break;
                case ObjectType.AssociationLogicalName: result = new GXDLMSAssociationLogicalName(); break;
                case ObjectType.ImageTransfer: result = new GXDLMSImageTransfer(); break;
                case ObjectType.ActivityCalendar: result = new GXDLMSActivityCalendar(); break;
                case ObjectType.SingleActionSchedule: result = new GXDLMSActionSchedule(); break;
                case ObjectType.IecHdlcSetup: result = new GXDLMSHdlcSetup(); break;
                case ObjectType.PushSetup: result = new GXDLMSPushSetup(); break;
                case ObjectType.TcpUdpSetup: result = new GXDLMSTcpUdpSetup(); break;
                case ObjectType.Ip4Setup: result = new GXDLMSIp4Setup(); break;
                case ObjectType.MacAddressSetup: result = new GXDLMSMacAddressSetup(); break;
                case ObjectType.GprsSetup: result = new GXDLMSGprsSetup(); break;
                case ObjectType.GsmDiagnostic: result = new GXDLMSGSMDiagnostic(); break;
                case ObjectType.DisconnectControl: result = new GXDLMSDisconnectControl(); break;
                case ObjectType.Limiter: result = new GXDLMSLimiter(); break;
                default: result = new GXDLMSObject(); break;
            }
            result.ObjectType = type;
            result.LogicalName = logicalName;
            return result;
        }

        internal static GXDLMSObject Find(GXDLMSSettings settings, object[] definition)
        {
            var type = (ObjectType)Convert.ToInt32(definition[0]);
            var ln = ToLogicalName(definition[1]);
            return settings.Objects.FindByLN(type, ln) ?? Create(type, ln);
        }

        internal static string ToLogicalName(object value) => value is byte[] bytes ? string.Join(".", bytes) : value?.ToString();

        internal static byte[] ToBytes(string logicalName) => logicalName.Split('.').Select(byte.Parse).ToArray();

        internal static string ToText(object value) => value is byte[] bytes ? Encoding.ASCII.GetString(bytes) : value?.ToString();

        internal static byte[] ToOctets(object value) => value as byte[] ?? Encoding.ASCII.GetBytes(value?.ToString() ?? "");

        internal static T[] ToArray<T>(object value, Func<object[], T> item) => ((object[])value)?.Cast<object[]>().Select(item).ToArray();

        internal static List<object> FromArray<T>(IEnumerable<T> items, Func<T, object[]> item) => items?.Select(x => (object)item(x)).ToList();
    }

    public class GXDLMSObjectCollection : List<GXDLMSObject>
    {
        public GXDLMSObject FindByLN(ObjectType type, string ln)
        {
            return this.FirstOrDefault(o => (type == ObjectType.None || o.ObjectType == type) && o.LogicalName == ln);
        }
    }

    public class GXDLMSRegister : GXDLMSObject
    {
        private int _scaler;

        public GXDLMSRegister() : base(ObjectType.Register, null) { }

        public object RawValue { get; set; }
        public byte Unit { get; set; }
        public double Scaler => Math.Pow(10, _scaler);

        public int GetRealScaler() => _scaler;

        public override object GetValue(int index) => index == 2 ? RawValue : index == 3 ? new object[] { (sbyte)_scaler, Unit } : base.GetValue(index);

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            if (index == 2)
                RawValue = value;
            else if (index == 3)
            {
                _scaler = Convert.ToInt32(((object[])value)[0]);
                Unit = Convert.ToByte(((object[])value)[1]);
            }
            else
                base.SetValue(settings, index, value);
        }
    }

    public class GXDLMSDemandRegister : GXDLMSObject
    {
        public GXDLMSDemandRegister() : base(ObjectType.DemandRegister, null) { }

        public ulong Period { get; set; }

        public override object GetValue(int index) => index == 8 ? Period : base.GetValue(index);

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            if (index == 8)
                Period = Convert.ToUInt64(value);
            else
                base.SetValue(settings, index, value);
        }

        internal override object GetDlmsValue(int index, ref DataType type)
        {
            if (index == 8)
                type = DataType.UInt32;
            return base.GetDlmsValue(index, ref type);
        }
    }

    public class GXDLMSCaptureObject
    {
        public GXDLMSCaptureObject(int attributeIndex, int dataIndex)
        {
            AttributeIndex = attributeIndex;
            DataIndex = dataIndex;
        }

        public int AttributeIndex { get; set; }
        public int DataIndex { get; set; }
    }

    public class GXDLMSProfileGeneric : GXDLMSObject
    {
        public GXDLMSProfileGeneric() : base(ObjectType.ProfileGeneric, null) { }

        public object[][] Buffer { get; set; } = new object[0][];
        public List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> CaptureObjects { get; set; } = new List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>>();
        public uint CapturePeriod { get; set; }

        public override object GetValue(int index) => index == 2 ? Buffer : index == 3 ? CaptureObjects : index == 4 ? CapturePeriod : base.GetValue(index);

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            if (index == 2)
                Buffer = ToArray(value ?? new object[0], row => row);
            else if (index == 3)
                CaptureObjects = ToArray(value, item => new GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>(Find(settings, item),
                    new GXDLMSCaptureObject(Convert.ToInt32(item[2]), Convert.ToInt32(item[3])))).ToList();
            else if (index == 4)
                CapturePeriod = Convert.ToUInt32(value);
            else
                base.SetValue(settings, index, value);
        }

        internal override object GetDlmsValue(int index, ref DataType type)
        {
            if (index == 3)
                return FromArray(CaptureObjects, c => new object[] { (ushort)c.Key.ObjectType, ToBytes(c.Key.LogicalName), (sbyte)c.Value.AttributeIndex, (ushort)c.Value.DataIndex });
            if (index == 4)
                type = DataType.UInt32;
            return base.GetDlmsValue(index, ref type);
        }
    }

    public class GXDLMSLimiter : GXDLMSObject
    {
        public GXDLMSLimiter() : base(ObjectType.Limiter, null) { }

        public GXDLMSObject MonitoredValue { get; set; }
        public object ThresholdActive { get; set; }
        public uint MinOverThresholdDuration { get; set; }
        public uint MinUnderThresholdDuration { get; set; }

        public override object GetValue(int index)
        {
            switch (index)
            {
                case 2: return MonitoredValue;
                case 3: return ThresholdActive;
                case 6: return MinOverThresholdDuration;
                case 7: return MinUnderThresholdDuration;
            }
            return base.GetValue(index);
        }

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            switch (index)
            {
                case 2: MonitoredValue = Find(settings, (object[])value); break;
                case 3: ThresholdActive = value; break;
                case 6: MinOverThresholdDuration = Convert.ToUInt32(value); break;
                case 7: MinUnderThresholdDuration = Convert.ToUInt32(value); break;
                default: base.SetValue(settings, index, value); break;
            }
        }
    }

    public class GXDLMSDisconnectControl : GXDLMSObject
    {
        public GXDLMSDisconnectControl() : base(ObjectType.DisconnectControl, null) { }

        public bool OutputState { get; set; }
        public ControlState ControlState { get; set; }
        public ControlMode ControlMode { get; set; }

        public override object GetValue(int index) => index == 2 ? OutputState : index == 3 ? ControlState : index == 4 ? (object)ControlMode : base.GetValue(index);

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            switch (index)
            {
                case 2: OutputState = Convert.ToBoolean(value); break;
                case 3: ControlState = (ControlState)Convert.ToInt32(value); break;
                case 4: ControlMode = (ControlMode)Convert.ToInt32(value); break;
                default: base.SetValue(settings, index, value); break;
            }
        }
    }

    public class GXDLMSClock : GXDLMSObject
    {
        public GXDLMSClock() : base(ObjectType.Clock, null) { }

        public int TimeZone { get; set; }
        public bool Enabled { get; set; }

        public override object GetValue(int index) => index == 3 ? TimeZone : index == 8 ? (object)Enabled : base.GetValue(index);

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            if (index == 3)
                TimeZone = Convert.ToInt32(value);
            else if (index == 8)
                Enabled = Convert.ToBoolean(value);
            else
                base.SetValue(settings, index, value);
        }

        internal override object GetDlmsValue(int index, ref DataType type)
        {
            if (index == 3)
                type = DataType.Int16;
            return base.GetDlmsValue(index, ref type);
        }
    }

    public class GXDLMSScriptTable : GXDLMSObject
    {
        public GXDLMSScriptTable() : base(ObjectType.ScriptTable, null) { }
    }

    public class GXDLMSAssociationLogicalName : GXDLMSObject
    {
        public GXDLMSAssociationLogicalName() : base(ObjectType.AssociationLogicalName, null) { }

        public byte[] Secret { get; set; }

        public override object GetValue(int index) => index == 7 ? Secret : base.GetValue(index);

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            if (index == 7)
                Secret = ToOctets(value);
            else
                base.SetValue(settings, index, value);
        }
    }

    public class GXDLMSImageTransfer : GXDLMSObject
    {
        public GXDLMSImageTransfer() : base(ObjectType.ImageTransfer, null) { }

        public uint ImageBlockSize { get; set; }
        public uint ImageFirstNotTransferredBlockNumber { get; set; }
        public ImageTransferStatus ImageTransferStatus { get; set; }

        public override object GetValue(int index) => index == 2 ? ImageBlockSize : index == 4 ? ImageFirstNotTransferredBlockNumber : index == 6 ? (object)ImageTransferStatus : base.GetValue(index);

        internal override void SetValue(GXDLMSSettings settings, int index, object value)
        {
            switch (index)
            {
                case 2: ImageBlockSize = Convert.ToUInt32(value); break;
                case 4: ImageFirstNotTransferredBlockNumber = Convert.ToUInt32(value); break;
                case 6: ImageTransferStatus = (ImageTransferStatus)Convert.ToInt32(value); break;
                default: base.SetValue(settings, index, value); break;
            }
        }
    }
}
