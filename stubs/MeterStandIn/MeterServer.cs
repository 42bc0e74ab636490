// Stand-in for the DLMS meter: answers the Gurux stand-in's JSON request lines from a table of COSEM objects.
// Table (meter.json): {"objects":[{"class":3,"ln":"1.0.1.8.0.255","attributes":{"2":{"UInt32":5},"3":{"Structure":[{"Int8":0},{"Enum":30}]}}}, ...]}.
// A typed value is {"<DLMS data type>": value} (OctetString as hex, DateTime "yyyy-MM-dd HH:mm:ss" with "*" for a skipped field, Array/Structure as lists).
// A profile may give "capture":[[class,ln,attr],...] and "rows":[[...],...] with "rowTypes" instead of attributes 3 and 2.
// Requests/replies are JSON lines: {"op":"aarq|rlrq|disc|get|set|action",...} -> {"value":typed} or {"error":code,"text":...}; pushes are {"notify":typed,"time":...}.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MeterStandIn
{
    public class MeterServer
    {
        private const string CurrentAssociation = "0.0.40.0.0.255";
        private readonly object _sync = new object();
        private readonly List<Session> _sessions = new List<Session>();
        private List<JObject> _objects;
        private TimeSpan _clockOffset;
        private TcpListener _listener;

        public int Port { get; private set; }

        public void Start(int port, string tablePath)
        {
            _objects = Parse(File.ReadAllText(tablePath))["objects"].Cast<JObject>().Select(Load).ToList();
            var clock = _objects.FirstOrDefault(o => (int)o["class"] == 8)?["attributes"]?["2"];
            if (clock != null)
                _clockOffset = ParseTime(Val(clock)) - DateTime.Now;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener?.Stop();
            lock (_sessions)
                _sessions.ForEach(s => s.Client.Close());
        }

        public void Push(string pushSetupLn)
        {
            lock (_sync)
                lock (_sessions)
                    foreach (var session in _sessions)
                        Notify(session, Find(session, 40, pushSetupLn));
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var session = new Session { Client = _listener.AcceptTcpClient() };
                    lock (_sessions)
                        _sessions.Add(session);
                    new Thread(() => Serve(session)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(Session session)
        {
            try
            {
                var reader = new StreamReader(session.Client.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0)
                        continue;
                    JObject reply;
                    try
                    {
                        lock (_sync)
                            reply = new JObject { ["value"] = Handle(session, Parse(line)) };
                    }
                    catch (Exception e)
                    {
                        reply = new JObject { ["error"] = (e as DlmsError)?.Code ?? 250, ["text"] = e.Message };
                    }
                    Send(session, reply);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (_sessions)
                _sessions.Remove(session);
        }

        private JToken Handle(Session session, JObject request)
        {
            var op = (string)request["op"];
            if (op == "aarq")
            {
                var association = _objects.FirstOrDefault(o => (int)o["class"] == 15 && o["attributes"]["3"] != null
                    && (int)Val(Val(o["attributes"]["3"])[0]) == (int)request["client"]);
                var secret = association?["attributes"]["7"];
                if (association == null || (string)request["auth"] != "None" && (secret == null || !Octets(secret).SequenceEqual(Convert.FromHexString((string)request["password"]))))
                    throw new DlmsError(13, "authentication failure");
                session.Association = association;
                session.ReadOnly = (string)request["auth"] == "Low";
                return V("None", null);
            }
            if (op == "rlrq" || op == "disc")
            {
                session.Association = null;
                return V("None", null);
            }
            if (session.Association == null)
                throw new DlmsError(3, "no association");
            int ci = (int)request["ci"];
            var ln = (string)request["ln"];
            var obj = Find(session, ci, ln);
            if (op != "get" && session.ReadOnly)
                throw new DlmsError(3, "read-write denied");
            switch (op)
            {
                case "get": return Get(obj, (int)request["attr"], request);
                case "set": Set(obj, (int)request["attr"], request["value"]); return V("None", null);
                case "action": return Action(session, obj, (int)request["method"], request["data"]);
            }
            throw new DlmsError(250, "unknown request " + op);
        }

        private JObject Find(Session session, int ci, string ln)
        {
            if (ci == 15 && ln == CurrentAssociation)
                return session.Association;
            return _objects.FirstOrDefault(o => (int)o["class"] == ci && (string)o["ln"] == ln) ?? throw new DlmsError(4, "undefined object " + ln);
        }

        private JToken Get(JObject obj, int attr, JObject request = null)
        {
            int ci = (int)obj["class"];
            var attributes = (JObject)obj["attributes"];
            if (attr == 1)
                return V("OctetString", Convert.ToHexString(((string)obj["ln"]).Split('.').Select(byte.Parse).ToArray()));
            if (ci == 8 && attr == 2)
                return V("DateTime", (DateTime.Now + _clockOffset).ToString("yyyy-MM-dd HH:mm:ss"));
            if (ci == 15 && attr == 2 && attributes["2"] == null)
                return V("Array", new JArray(_objects.Select(o => V("Structure", new JArray(V("UInt16", o["class"]), V("UInt8", 0),
                    Get(o, 1), V("Structure", new JArray()))))));
            if (ci == 7 && attr == 7)
                return V("UInt32", Val(attributes["2"]).Count());
            if (ci == 7 && attr == 2 && request != null)
                return V("Array", new JArray(SelectRows(obj, request)));
            return attributes[attr.ToString()] ?? throw new DlmsError(11, "no attribute " + attr + " in " + obj["ln"]);
        }

        private IEnumerable<JToken> SelectRows(JObject profile, JObject request)
        {
            var rows = Val(profile["attributes"]["2"]).ToList();
            if (request["entry"] != null)
            {
                int from = (int)request["entry"][0], to = (int)request["entry"][1];
                return rows.Skip(from - 1).Take((to == 0 ? rows.Count : to) - from + 1);
            }
            if (request["from"] == null)
                return rows;
            var clock = Val(profile["attributes"]["3"]).ToList().FindIndex(c => (int)Val(Val(c)[0]) == 8);
            DateTime start = ParseTime(request["from"]), end = ParseTime(request["to"]);
            return rows.Where(r => ParseTime(Val(Val(r)[Math.Max(clock, 0)])) >= start && ParseTime(Val(Val(r)[Math.Max(clock, 0)])) <= end);
        }

        private void Set(JObject obj, int attr, JToken value)
        {
            if ((int)obj["class"] == 8 && attr == 2)
                _clockOffset = ParseTime(Val(value)) - DateTime.Now;
            else
                obj["attributes"][attr.ToString()] = value;
        }

        private JToken Action(Session session, JObject obj, int method, JToken data)
        {
            int ci = (int)obj["class"];
            var a = (JObject)obj["attributes"];
            var arg = data == null || data.Type == JTokenType.Null ? null : Val(data);
            switch (ci * 1000 + method)
            {
                case 3001:
                case 4001:
                case 5001:
                    a["2"] = V(TypeOf(a["2"]), 0);
                    return V("None", null);
                case 7001:
                    a["2"] = V("Array", new JArray());
                    return V("None", null);
                case 7002:
                    ((JArray)Val(a["2"])).Add(V("Structure", new JArray(Val(a["3"]).Select(c =>
                        Get(Find(session, (int)Val(Val(c)[0]), Ln(Val(c)[1])), (int)Val(Val(c)[2]))))));
                    return V("None", null);
                case 8006:
                    _clockOffset += TimeSpan.FromSeconds((int)arg);
                    return V("None", null);
                case 9001:
                    var script = Val(a["2"]).FirstOrDefault(s => (int)Val(Val(s)[0]) == (int)arg) ?? throw new DlmsError(11, "no script " + arg);
                    foreach (var action in Val(Val(script)[1]).Select(Val))
                    {
                        var target = Find(session, (int)Val(action[1]), Ln(action[2]));
                        if ((int)Val(action[0]) == 1)
                            Set(target, (int)Val(action[3]), action[4]);
                        else
                            Action(session, target, (int)Val(action[3]), action[4]);
                    }
                    return V("None", null);
                case 11001:
                case 11002:
                    var entries = (JArray)Val(a["2"]);
                    var index = method == 1 ? (int)Val(arg[0]) : (int)arg;
                    entries.Where(e => (int)Val(Val(e)[0]) == index).ToList().ForEach(e => e.Remove());
                    if (method == 1)
                        entries.Add(data);
                    return V("None", null);
                case 15002:
                    using (var aes = Aes.Create())
                    {
                        aes.Key = Octets(a["7"]).Concat(new byte[16]).Take(16).ToArray();
                        var secret = aes.DecryptEcb(Convert.FromHexString((string)arg), PaddingMode.None).TakeWhile(b => b != 0).ToArray();
                        a["7"] = V("OctetString", Convert.ToHexString(secret));
                    }
                    return V("None", null);
                case 18001:
                    a["6"] = V("Enum", 1);
                    a["4"] = V("UInt32", 0);
                    obj["image"] = new JObject { ["size"] = Val(arg[1]), ["blocks"] = new JObject() };
                    return V("None", null);
                case 18002:
                    var blocks = (JObject)obj["image"]["blocks"];
                    blocks[((uint)Val(arg[0])).ToString()] = Val(arg[1]);
                    a["4"] = V("UInt32", Enumerable.Range(0, blocks.Count + 1).First(n => blocks[n.ToString()] == null));
                    return V("None", null);
                case 18003:
                    var size = ((JObject)obj["image"]["blocks"]).Properties().Sum(p => ((string)p.Value).Length / 2);
                    a["6"] = V("Enum", size == (int)obj["image"]["size"] ? 3 : 4);
                    return (int)Val(a["6"]) == 3 ? V("None", null) : throw new DlmsError(250, "image verification failed");
                case 18004:
                    a["6"] = V("Enum", (int)Val(a["6"]) == 3 ? 6 : 7);
                    return (int)Val(a["6"]) == 6 ? V("None", null) : throw new DlmsError(250, "image activation failed");
                case 20001:
                    for (int i = 2; i <= 5; i++)
                        a[i.ToString()] = a[(i + 4).ToString()];
                    return V("None", null);
                case 40001:
                    Notify(session, obj);
                    return V("None", null);
                case 70001:
                case 70002:
                    a["2"] = V("Boolean", method == 2);
                    a["3"] = V("Enum", method == 2 ? 1 : 0);
                    return V("None", null);
                case 71255:
                    a["3"] = a["4"];
                    return V("None", null);
                case 71254:
                    a["6"] = V("UInt32", uint.MaxValue);
                    return V("None", null);
            }
            throw new DlmsError(11, "method " + method + " is not supported by " + obj["ln"]);
        }

        private void Notify(Session session, JObject pushSetup)
        {
            var values = Val(pushSetup["attributes"]["2"]).Select(c =>
                Get(Find(session, (int)Val(Val(c)[0]), Ln(Val(c)[1])), (int)Val(Val(c)[2])));
            Send(session, new JObject
            {
                ["notify"] = V("Structure", new JArray(values)),
                ["time"] = (DateTime.Now + _clockOffset).ToString("yyyy-MM-dd HH:mm:ss")
            });
        }

        private static void Send(Session session, JObject message)
        {
            var bytes = Encoding.UTF8.GetBytes(message.ToString(Formatting.None) + "\n");
            lock (session)
                session.Client.GetStream().Write(bytes, 0, bytes.Length);
        }

        private static JObject Load(JObject obj)
        {
            var attributes = (JObject)(obj["attributes"] ?? (obj["attributes"] = new JObject()));
            if (obj["capture"] != null)
                attributes["3"] = V("Array", new JArray(obj["capture"].Select(c => V("Structure", new JArray(V("UInt16", c[0]),
                    V("OctetString", Convert.ToHexString(((string)c[1]).Split('.').Select(byte.Parse).ToArray())), V("Int8", c[2]), V("UInt16", 0))))));
            if (obj["rows"] != null)
                attributes["2"] = V("Array", new JArray(obj["rows"].Select(r => V("Structure", new JArray(r.Select((cell, i) =>
                    cell is JObject ? cell : V((string)obj["rowTypes"][i], cell)))))));
            return obj;
        }

        private static JObject V(string type, JToken value) => new JObject { [type] = value };

        private static string TypeOf(JToken typed) => ((JObject)typed).Properties().First().Name;

        private static JToken Val(JToken typed) => ((JObject)typed).Properties().First().Value;

        private static string Ln(JToken typed) => string.Join(".", Convert.FromHexString((string)Val(typed)));

        private static byte[] Octets(JToken typed) => TypeOf(typed) == "OctetString" ? Convert.FromHexString((string)Val(typed)) : Encoding.ASCII.GetBytes((string)Val(typed));

        private static DateTime ParseTime(JToken text) => DateTime.Parse((string)text, CultureInfo.InvariantCulture);

        private static JObject Parse(string text)
        {
            using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
                return JObject.Load(reader);
        }

        private class Session
        {
            public TcpClient Client;
            public JObject Association;
            public bool ReadOnly;
        }

        private class DlmsError : Exception
        {
            public DlmsError(int code, string text) : base(text)
            {
                Code = code;
            }

            public int Code { get; }
        }
    }
}
