using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using DLMSClient.Net.MeterVariants;
using DLMSClient.Net.Notification;
using Gurux.Common;
using Gurux.DLMS;
using Gurux.DLMS.Enums;
using Gurux.DLMS.Objects;

namespace DLMSClient.Net
{
    public class ClientDLMS : GXDLMSClient
    {
        private const string CurrentAssociation = "0.0.40.0.0.255";
        private readonly object _sync = new object();
        private readonly int _interCommandTimeout;
        private readonly int _timeout;

        public ILinkInterface linkInterface;

        public event Action<DlmsNotification> NotificationChanged;

        public ClientDLMS(ILinkInterface link, AccessType type, string password)
            : this(link, type, password, 1, 5000, null) { }

        public ClientDLMS(ILinkInterface link, AccessType type, string password, int serverAddr, int timeout, ILogger logger)
            : this(link, 0, type, password, serverAddr, timeout, logger) { }

        public ClientDLMS(ILinkInterface link, int interCommandTimeout, AccessType type, string password, int serverAddr, int timeout, ILogger logger)
        {
            linkInterface = link;
            _interCommandTimeout = interCommandTimeout;
            _timeout = timeout;
            CurrentAccessType = type;
            Settings.ClientAddress = type == AccessType.PublicAccess ? 16 : type == AccessType.ReaderAccess ? 32 : 48;
            Settings.Authentication = type == AccessType.PublicAccess ? Authentication.None : type == AccessType.ReaderAccess ? Authentication.Low : Authentication.High;
            Settings.ServerAddress = serverAddr;
            Settings.Password = Encoding.ASCII.GetBytes(password ?? string.Empty);
            link?.SetLogger(logger);
        }

        public AccessType CurrentAccessType { get; }
        public bool Spodes3Mode { get; set; }
        public GXDLMSObjectCollection ParsedObjects => Objects;

        public bool[] InitConnection()
        {
            lock (_sync)
            {
                linkInterface.Open();
                linkInterface.InitInterface();
                try
                {
                    Request(AARQRequest(), CancellationToken.None);
                }
                catch (ReplyException e) when (e.ErrorCode == ErrorCode.AccessViolated)
                {
                    throw new PasswordError();
                }
                var objectList = (object[])Request(Read(new GXDLMSAssociationLogicalName { LogicalName = CurrentAssociation }, 2), CancellationToken.None).Value;
                Objects.Clear();
                Objects.AddRange(ParseObjects(objectList));
                return new[] { true, Objects.Count > 0 };
            }
        }

        public object KeepAlive(CancellationToken token)
        {
            return Request(Read(new GXDLMSAssociationLogicalName { LogicalName = CurrentAssociation }, 1), token).Value;
        }

        public void SoftDisconnect()
        {
            Request(ReleaseRequest(), CancellationToken.None);
            Request(DisconnectRequest(), CancellationToken.None);
        }

        public void HardDisconnect()
        {
            Request(DisconnectRequest(), CancellationToken.None);
        }

        public void CloseConnection()
        {
            linkInterface?.Close();
        }

        public bool IsObjectWithObisExsists(string obis)
        {
            return Objects.FindByLN(ObjectType.None, obis) != null;
        }

        public object GetUpdatedValue(MeterObject obj, CancellationToken token)
        {
            return ReadAttribute(obj.DlmsObject ?? Find(obj.ObjectType, obj.Obis), obj.AttributeIndex, token);
        }

        public Response<T> ReadData<T>(string obis, CancellationToken token)
        {
            return Try(() => ConvertTo<T>(ReadAttribute(Find(ObjectType.None, obis), 2, token)));
        }

        public Response<object> ReadData(string obis, CancellationToken token)
        {
            return ReadData<object>(obis, token);
        }

        public Response<string> ReadDataOctetString(string obis, CancellationToken token)
        {
            return Try(() =>
            {
                var value = ReadAttribute(Find(ObjectType.None, obis), 2, token);
                return value is byte[] bytes ? string.Join(".", bytes) : value?.ToString();
            });
        }

        public Response<T> ReadRegister<T>(string obis, CancellationToken token)
        {
            return Try(() =>
            {
                var register = Find(ObjectType.None, obis);
                if (!(register is GXDLMSRegister reg))
                    return ConvertTo<T>(ReadAttribute(register, 2, token));
                ReadAttribute(reg, 3, token);
                var raw = ReadAttribute(reg, 2, token);
                int scaler = reg.GetRealScaler();
                if (scaler == 0 || typeof(T) == typeof(string))
                    return ConvertTo<T>(raw);
                return ConvertTo<T>(scaler < 0 ? Convert.ToDouble(raw) / Math.Pow(10, -scaler) : Convert.ToDouble(raw) * reg.Scaler);
            });
        }

        public Response<T> ReadExtendedRegister<T>(string obis, CancellationToken token)
        {
            return ReadRegister<T>(obis, token);
        }

        public Response WriteData<T>(string obis, T value, CancellationToken token)
        {
            var obj = Find(ObjectType.None, obis);
            UpdateValue(obj, 2, value);
            return WriteObject(obj, 2, token);
        }

        public Response WriteRegisterInt(string obis, double value, CancellationToken token)
        {
            return WriteRegister(obis, value, DataType.Int32, token);
        }

        public Response WriteRegisterUInt(string obis, double value, CancellationToken token)
        {
            return WriteRegister(obis, value, DataType.UInt32, token);
        }

        private Response WriteRegister(string obis, double value, DataType type, CancellationToken token)
        {
            var result = new Response(Try(() =>
            {
                var register = (GXDLMSRegister)Find(ObjectType.None, obis);
                ReadAttribute(register, 3, token);
                var raw = Math.Round(value / register.Scaler);
                UpdateValue(register, 2, type == DataType.Int32 ? (object)(int)raw : (uint)raw);
                return Request(Write(register, 2), token);
            }));
            return result;
        }

        public Response WriteObject(GXDLMSObject obj, int attributeIndex, CancellationToken token)
        {
            return new Response(Try(() => Request(Write(obj, attributeIndex), token)));
        }

        public object ExecuteMethod(GXDLMSObject obj, int methodIndex, CancellationToken token, object data, DataType type)
        {
            return Request(Method(obj, methodIndex, data, type), token).Value;
        }

        public Response Execute(GXDLMSObject obj, int methodIndex, CancellationToken token, byte[] data, DataType type)
        {
            return new Response(Try(() => ExecuteMethod(obj, methodIndex, token, data, type)));
        }

        public Response ReadDlmsObject(GXDLMSObject obj, int attributeIndex, CancellationToken token)
        {
            return ReadDlmsObject(obj, new[] { attributeIndex }, token);
        }

        public Response ReadDlmsObject(GXDLMSObject obj, int[] attributeIndexes, CancellationToken token)
        {
            return new Response(Try(() => attributeIndexes.Select(index => ReadAttribute(obj, index, token)).ToArray()));
        }

        public object ReadCollumns(GXDLMSProfileGeneric profile, CancellationToken token)
        {
            return ReadAttribute(profile, 3, token);
        }

        public object ReadProfile(GXDLMSProfileGeneric profile, CancellationToken token)
        {
            return ReadAttribute(profile, 2, token);
        }

        public object ReadProfileByCountWithReconnect(int tryCount, GXDLMSProfileGeneric profile, int count, CancellationToken token)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    return ReadLastRows(profile, count, token);
                }
                catch (Exception) when (attempt < tryCount && !token.IsCancellationRequested)
                {
                    CloseConnection();
                    InitConnection();
                }
            }
        }

        public Response<DlmsProfile> ReadProfile(string profileObis, string scalerProfileObis, CancellationToken token)
        {
            return Try(() =>
            {
                var profile = (GXDLMSProfileGeneric)Find(ObjectType.ProfileGeneric, profileObis);
                var columns = (List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>>)ReadCollumns(profile, token);
                var row = ReadLastRows(profile, 1, token).Last();
                var scaler = ReadScalers(scalerProfileObis, token);
                return new DlmsProfile(columns.Select((column, i) => new ProfileItem(column.Key.LogicalName, row[i], scaler(column.Key.LogicalName))).ToList());
            });
        }

        public Response<Dictionary<string, ArchiveRecord[]>> ReadArchive(string profileObis, string scalerProfileObis, CancellationToken token, bool readLast, DateTime? start, DateTime? end)
        {
            return Try(() =>
            {
                var profile = (GXDLMSProfileGeneric)Find(ObjectType.ProfileGeneric, profileObis);
                var columns = (List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>>)ReadCollumns(profile, token);
                if (readLast)
                    ReadProfile(profile, token);
                else
                    UpdateValue(profile, 2, Request(ReadRowsByRange(profile, start.Value, end.Value), token).Value);
                var scaler = ReadScalers(scalerProfileObis, token);
                int clock = columns.FindIndex(column => column.Key.ObjectType == ObjectType.Clock);
                return columns.Where((column, i) => i != clock).ToDictionary(column => column.Key.LogicalName, column =>
                {
                    int i = columns.IndexOf(column);
                    long scale = scaler(column.Key.LogicalName);
                    return profile.Buffer.Select(row => new ArchiveRecord((GXDateTime)row[clock], new FractionalNumber(Convert.ToInt64(row[i]), scale, 6))).ToArray();
                });
            });
        }

        public Response<T> ReadAssociation<T>(string associationObis, CancellationToken token)
        {
            return Try(() => (T)(object)ParseObjects((object[])ReadAttribute(Find(ObjectType.AssociationLogicalName, associationObis), 2, token)));
        }

        private object[][] ReadLastRows(GXDLMSProfileGeneric profile, int count, CancellationToken token)
        {
            var entries = Convert.ToInt32(ReadAttribute(profile, 7, token));
            UpdateValue(profile, 2, Request(ReadRowsByEntry(profile, Math.Max(1, entries - count + 1), count), token).Value);
            return profile.Buffer;
        }

        private Func<string, sbyte> ReadScalers(string scalerProfileObis, CancellationToken token)
        {
            var profile = (GXDLMSProfileGeneric)Find(ObjectType.ProfileGeneric, scalerProfileObis);
            var columns = (List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>>)ReadCollumns(profile, token);
            var row = ReadLastRows(profile, 1, token).Last();
            return obis =>
            {
                int i = columns.FindIndex(column => column.Key.LogicalName == obis);
                return i < 0 ? (sbyte)0 : Convert.ToSByte(((object[])row[i])[0]);
            };
        }

        private object ReadAttribute(GXDLMSObject obj, int attributeIndex, CancellationToken token)
        {
            UpdateValue(obj, attributeIndex, Request(Read(obj, attributeIndex), token).Value);
            return obj.GetValue(attributeIndex);
        }

        private GXDLMSObject Find(ObjectType type, string obis)
        {
            return Objects.FindByLN(type, obis) ?? throw new CanNotFindObjectWithOBIS(obis);
        }

        private GXReplyData Request(byte[] data, CancellationToken token)
        {
            lock (_sync)
            {
                token.ThrowIfCancellationRequested();
                if (_interCommandTimeout > 0)
                    Thread.Sleep(_interCommandTimeout);
                linkInterface.Send(data);
                while (true)
                {
                    var p = new ReceiveParameters<byte[]> { Eop = (byte)'\n', WaitTime = _timeout };
                    if (!linkInterface.Recieve(p))
                        throw new TimeoutException("Нет ответа от ПУ");
                    var reply = new GXReplyData();
                    try
                    {
                        GetData(p.Reply, reply);
                    }
                    catch (GXDLMSException e)
                    {
                        throw new ReplyException { ErrorCode = e.ErrorCode, ErrorDescription = e.Message };
                    }
                    if (!reply.IsNotify)
                        return reply;
                    NotificationChanged?.Invoke(new DlmsNotification(reply, Spodes3Mode));
                }
            }
        }

        private static Response<T> Try<T>(Func<T> read)
        {
            var result = new Response<T>();
            try
            {
                result.Value = read();
            }
            catch (Exception ex)
            {
                result.AddError(ex is ReplyException reply ? reply.ErrorDescription : ex.Message);
            }
            return result;
        }

        private static T ConvertTo<T>(object value)
        {
            if (value is T typed)
                return typed;
            if (typeof(T) == typeof(string))
                return (T)(object)(value is byte[] bytes ? string.Join(" ", bytes.Select(b => b.ToString("X2"))) : value?.ToString());
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
