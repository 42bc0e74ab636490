// Stand-in for Gurux.DLMS GXDLMSClient and its helpers: each request is one line of JSON, each reply line is turned back into CLR values.
using System;
using System.Collections;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Gurux.DLMS.Enums;
using Gurux.DLMS.Internal;
using Gurux.DLMS.ManufacturerSettings;
using Gurux.DLMS.Objects;
using Gurux.DLMS.Secure;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Gurux.DLMS.ManufacturerSettings
{
    public class GXDLMSLimits
    {
        public ushort MaxInfoTX { get; set; } = 128;
        public ushort MaxInfoRX { get; set; } = 128;
    }
}

namespace Gurux.DLMS.Secure
{
    public interface GXICipher { }

    public static class GXSecure
    {
        public static byte[] Secure(GXDLMSSettings settings, GXICipher cipher, uint ic, byte[] data, byte[] secret)
        {
            using (var aes = Aes.Create())
            {
                var key = new byte[16];
                Array.Copy(secret, key, Math.Min(16, secret.Length));
                aes.Key = key;
                var padded = new byte[(data.Length + 15) / 16 * 16];
                Array.Copy(data, padded, data.Length);
                return aes.EncryptEcb(padded, PaddingMode.None);
            }
        }
    }
}

namespace Gurux.DLMS.Internal
{
    public static class GXCommon
    {
        public static DataType GetValueType(object value)
        {
            switch (value)
            {
                case null: return DataType.None;
                case byte[] _: return DataType.OctetString;
                case string _: return DataType.String;
                case bool _: return DataType.Boolean;
                case sbyte _: return DataType.Int8;
                case byte _: return DataType.UInt8;
                case short _: return DataType.Int16;
                case ushort _: return DataType.UInt16;
                case int _: return DataType.Int32;
                case uint _: return DataType.UInt32;
                case long _: return DataType.Int64;
                case ulong _: return DataType.UInt64;
                case float _: return DataType.Float32;
                case double _: return DataType.Float64;
                case Enum _: return DataType.Enum;
                case GXDate _: return DataType.Date;
                case GXTime _: return DataType.Time;
                case GXDateTime _: return DataType.DateTime;
                case DateTime _: return DataType.DateTime;
                case object[] _: return DataType.Structure;
                case IEnumerable _: return DataType.Array;
            }
            throw new ArgumentException("Unsupported data type " + value.GetType());
        }

        internal static JObject ToJson(object value, DataType type = DataType.None)
        {
            if (type == DataType.None)
                type = GetValueType(value);
            JToken v;
            switch (type)
            {
                case DataType.None: v = JValue.CreateNull(); break;
                case DataType.Array:
                case DataType.Structure: v = new JArray(((IEnumerable)value).Cast<object>().Select(x => ToJson(x))); break;
                case DataType.OctetString: v = Convert.ToHexString(value as byte[] ?? Encoding.ASCII.GetBytes(value.ToString())); break;
                case DataType.String:
                case DataType.StringUTF8: v = value is byte[] b ? Encoding.UTF8.GetString(b) : value.ToString(); break;
                case DataType.BitString: v = value.ToString(); break;
                case DataType.DateTime:
                case DataType.Date:
                case DataType.Time: v = FormatDate(value as GXDateTime ?? new GXDateTime((DateTime)value), type); break;
                case DataType.Boolean: v = Convert.ToBoolean(value); break;
                case DataType.Int8: v = Convert.ToSByte(value); break;
                case DataType.UInt8:
                case DataType.Enum: v = Convert.ToByte(value); break;
                case DataType.Int16: v = Convert.ToInt16(value); break;
                case DataType.UInt16: v = Convert.ToUInt16(value); break;
                case DataType.Int32: v = Convert.ToInt32(value); break;
                case DataType.UInt32: v = Convert.ToUInt32(value); break;
                case DataType.Int64: v = Convert.ToInt64(value); break;
                case DataType.UInt64: v = Convert.ToUInt64(value); break;
                case DataType.Float32: v = Convert.ToSingle(value); break;
                default: v = Convert.ToDouble(value); break;
            }
            return new JObject { [type.ToString()] = v };
        }

        internal static object FromJson(JToken token, out DataType type)
        {
            var p = ((JObject)token).Properties().First();
            type = (DataType)Enum.Parse(typeof(DataType), p.Name);
            var v = p.Value;
            switch (type)
            {
                case DataType.None: return null;
                case DataType.Array:
                case DataType.Structure: return v.Select(x => FromJson(x, out _)).ToArray();
                case DataType.OctetString: return Convert.FromHexString(((string)v).Replace(" ", ""));
                case DataType.DateTime:
                case DataType.Date:
                case DataType.Time: return ParseDate((string)v, type);
                case DataType.Boolean: return (bool)v;
                case DataType.Int8: return (sbyte)v;
                case DataType.UInt8:
                case DataType.Enum: return (byte)v;
                case DataType.Int16: return (short)v;
                case DataType.UInt16: return (ushort)v;
                case DataType.Int32: return (int)v;
                case DataType.UInt32: return (uint)v;
                case DataType.Int64: return (long)v;
                case DataType.UInt64: return (ulong)v;
                case DataType.Float32: return (float)v;
                case DataType.Float64: return (double)v;
                default: return (string)v;
            }
        }

        internal static string FormatDate(GXDateTime value, DataType type)
        {
            var d = value.Value.DateTime;
            string Part(DateTimeSkips flag, int x, string format) => value.Skip.HasFlag(flag) ? "*" : x.ToString(format);
            string day = value.Extra.HasFlag(DateTimeExtraInfo.LastDay) ? "L" : value.Extra.HasFlag(DateTimeExtraInfo.LastDay2) ? "L2" : Part(DateTimeSkips.Day, d.Day, "00");
            string date = Part(DateTimeSkips.Year, d.Year, "0000") + "-" + Part(DateTimeSkips.Month, d.Month, "00") + "-" + day;
            string time = Part(DateTimeSkips.Hour, d.Hour, "00") + ":" + Part(DateTimeSkips.Minute, d.Minute, "00") + ":" + Part(DateTimeSkips.Second, d.Second, "00");
            return type == DataType.Date ? date : type == DataType.Time ? time : date + " " + time;
        }

        internal static GXDateTime ParseDate(string text, DataType type)
        {
            var parts = text.Split(new[] { '-', ':', ' ', 'T' }, StringSplitOptions.RemoveEmptyEntries);
            int[] v = { 2000, 1, 1, 0, 0, 0 };
            var skip = DateTimeSkips.None;
            var extra = DateTimeExtraInfo.None;
            DateTimeSkips[] flags = { DateTimeSkips.Year, DateTimeSkips.Month, DateTimeSkips.Day, DateTimeSkips.Hour, DateTimeSkips.Minute, DateTimeSkips.Second };
            int first = type == DataType.Time ? 3 : 0;
            for (int i = 0; i < parts.Length && first + i < 6; i++)
            {
                if (parts[i] == "*")
                    skip |= flags[first + i];
                else if (parts[i].StartsWith("L"))
                    extra |= parts[i] == "L" ? DateTimeExtraInfo.LastDay : DateTimeExtraInfo.LastDay2;
                else
                    v[first + i] = int.Parse(parts[i]);
            }
            var dt = new DateTime(v[0], v[1], v[2], v[3], v[4], v[5]);
            GXDateTime result = type == DataType.Date ? new GXDate(dt) : type == DataType.Time ? new GXTime(dt) : new GXDateTime(dt);
            result.Skip |= skip;
            result.Extra = extra;
            return result;
        }

        internal static JObject Parse(string line)
        {
            using (var reader = new JsonTextReader(new System.IO.StringReader(line)) { DateParseHandling = DateParseHandling.None })
                return JObject.Load(reader);
        }
    }
}

namespace Gurux.DLMS
{
    public class GXDLMSSettings
    {
        public GXICipher Cipher { get; set; }
        public GXDLMSLimits Limits { get; } = new GXDLMSLimits();
        public GXDLMSObjectCollection Objects { get; } = new GXDLMSObjectCollection();
        public int ClientAddress { get; set; } = 16;
        public int ServerAddress { get; set; } = 1;
        public Authentication Authentication { get; set; }
        public byte[] Password { get; set; } = new byte[0];
    }

    public class GXReplyData
    {
        public object Value { get; set; }
        public DateTime Time { get; set; }
        public bool IsNotify { get; set; }
    }

    public class GXDLMSException : Exception
    {
        public GXDLMSException(ErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public ErrorCode ErrorCode { get; }
    }

    public class GXDLMSClient
    {
        public GXDLMSSettings Settings { get; } = new GXDLMSSettings();
        public GXDLMSObjectCollection Objects => Settings.Objects;
        public Conformance ProposedConformance { get; set; } = Conformance.Get | Conformance.Set | Conformance.Action | Conformance.SelectiveAccess | Conformance.BlockTransferWithGetOrRead;

        public byte[] AARQRequest()
        {
            return Line(new JObject
            {
                ["op"] = "aarq",
                ["client"] = Settings.ClientAddress,
                ["server"] = Settings.ServerAddress,
                ["auth"] = Settings.Authentication.ToString(),
                ["password"] = Convert.ToHexString(Settings.Password),
                ["conformance"] = (int)ProposedConformance,
                ["maxInfoRX"] = Settings.Limits.MaxInfoRX,
                ["maxInfoTX"] = Settings.Limits.MaxInfoTX
            });
        }

        public byte[] ReleaseRequest() => Line(new JObject { ["op"] = "rlrq" });

        public byte[] DisconnectRequest() => Line(new JObject { ["op"] = "disc" });

        public byte[] Read(GXDLMSObject item, int attributeIndex) => Line(Request("get", item, attributeIndex));

        public byte[] ReadRowsByEntry(GXDLMSProfileGeneric pg, int index, int count)
        {
            var request = Request("get", pg, 2);
            request["entry"] = new JArray(index, count == 0 ? 0 : index + count - 1);
            return Line(request);
        }

        public byte[] ReadRowsByRange(GXDLMSProfileGeneric pg, DateTime start, DateTime end)
        {
            var request = Request("get", pg, 2);
            request["from"] = GXCommon.FormatDate(new GXDateTime(start), DataType.DateTime);
            request["to"] = GXCommon.FormatDate(new GXDateTime(end), DataType.DateTime);
            return Line(request);
        }

        public byte[] Write(GXDLMSObject item, int attributeIndex)
        {
            var type = item.GetDataType(attributeIndex);
            var value = item.GetDlmsValue(attributeIndex, ref type);
            var request = Request("set", item, attributeIndex);
            request["value"] = GXCommon.ToJson(value, type);
            return Line(request);
        }

        public byte[] Method(GXDLMSObject item, int methodIndex, object data, DataType type)
        {
            var request = new JObject
            {
                ["op"] = "action",
                ["ci"] = (int)item.ObjectType,
                ["ln"] = item.LogicalName,
                ["method"] = (byte)methodIndex,
                ["data"] = GXCommon.ToJson(data, data == null ? DataType.None : type)
            };
            return Line(request);
        }

        public void GetData(byte[] data, GXReplyData reply)
        {
            var json = GXCommon.Parse(Encoding.UTF8.GetString(data));
            if (json["error"] != null)
                throw new GXDLMSException((ErrorCode)(int)json["error"], (string)json["text"]);
            reply.IsNotify = json["notify"] != null;
            reply.Value = GXCommon.FromJson(json[reply.IsNotify ? "notify" : "value"], out _);
            reply.Time = json["time"] != null ? GXCommon.ParseDate((string)json["time"], DataType.DateTime) : DateTime.Now;
        }

        public void UpdateValue(GXDLMSObject target, int attributeIndex, object value)
        {
            target.SetValue(Settings, attributeIndex, value);
        }

        public GXDLMSObjectCollection ParseObjects(object[] objectList)
        {
            var result = new GXDLMSObjectCollection();
            foreach (object[] item in objectList)
                result.Add(GXDLMSObject.Create((ObjectType)Convert.ToInt32(item[0]), GXDLMSObject.ToLogicalName(item[2])));
            return result;
        }

        private static JObject Request(string op, GXDLMSObject item, int attributeIndex)
        {
            return new JObject { ["op"] = op, ["ci"] = (int)item.ObjectType, ["ln"] = item.LogicalName, ["attr"] = attributeIndex };
        }

        private static byte[] Line(JObject json) => Encoding.UTF8.GetBytes(json.ToString(Formatting.None) + "\n");
    }
}
