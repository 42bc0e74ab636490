// Stand-in for the Trello REST API (api.trello.com/1): an HTTP server on 127.0.0.1 that keeps the cards and attachments it receives.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace TrelloStandIn
{
    public class TrelloCard
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Desc { get; set; }
        public string IdList { get; set; }
        public List<TrelloAttachment> Attachments { get; } = new List<TrelloAttachment>();
    }

    public class TrelloAttachment
    {
        public string FileName { get; set; }
        public byte[] Bytes { get; set; }
    }

    public class TrelloServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public ConcurrentDictionary<string, TrelloCard> Cards { get; } = new ConcurrentDictionary<string, TrelloCard>();
        public int Port { get; }
        public string BaseUrl => $"http://127.0.0.1:{Port}/1/";

        public TrelloServer(int port)
        {
            Port = port == 0 ? FreePort() : port;
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            _listener.Start();
            Task.Run(Loop);
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Reply(context, 500, "{\"message\":\"" + ex.Message.Replace("\"", "'") + "\"}");
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var body = new MemoryStream();
            request.InputStream.CopyTo(body);
            var fields = request.ContentType != null && request.ContentType.StartsWith("multipart/form-data")
                ? ParseMultipart(body.ToArray(), request.ContentType.Split("boundary=")[1].Trim('"'))
                : ParseForm(Encoding.UTF8.GetString(body.ToArray()));
            foreach (var key in request.QueryString.AllKeys.Where(k => k != null))
                fields[key] = new Field { Text = request.QueryString[key] };

            if (request.HttpMethod != "POST")
            {
                Reply(context, 405, "{\"message\":\"method not allowed\"}");
                return;
            }
            if (!fields.ContainsKey("key") || !fields.ContainsKey("token"))
            {
                Reply(context, 401, "{\"message\":\"invalid key\"}");
                return;
            }

            var path = request.Url.AbsolutePath;
            var attachment = Regex.Match(path, "^/1/cards/([^/]+)/attachments$");
            if (path == "/1/cards")
            {
                if (!fields.TryGetValue("idList", out var list) || string.IsNullOrEmpty(list.Text))
                {
                    Reply(context, 400, "{\"message\":\"invalid value for idList\"}");
                    return;
                }
                var card = new TrelloCard
                {
                    Id = Guid.NewGuid().ToString("N").Substring(0, 24),
                    Name = fields.TryGetValue("name", out var name) ? name.Text : null,
                    Desc = fields.TryGetValue("desc", out var desc) ? desc.Text : null,
                    IdList = list.Text
                };
                Cards[card.Id] = card;
                Console.WriteLine($"card {card.Id} in list {card.IdList}: {card.Name}");
                Reply(context, 200, "{\"id\":\"" + card.Id + "\"}");
            }
            else if (attachment.Success && Cards.TryGetValue(attachment.Groups[1].Value, out var card) && fields.TryGetValue("file", out var file))
            {
                lock (card.Attachments)
                    card.Attachments.Add(new TrelloAttachment { FileName = file.FileName, Bytes = file.Bytes });
                Console.WriteLine($"attachment {file.FileName} ({file.Bytes.Length} bytes) on card {card.Id}");
                Reply(context, 200, "{\"id\":\"" + Guid.NewGuid().ToString("N").Substring(0, 24) + "\",\"name\":\"" + file.FileName + "\"}");
            }
            else
            {
                Reply(context, 404, "{\"message\":\"not found\"}");
            }
        }

        private class Field
        {
            public string Text;
            public string FileName;
            public byte[] Bytes;
        }

        private static Dictionary<string, Field> ParseForm(string body)
        {
            return body.Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split('=', 2))
                .ToDictionary(pair => WebUtility.UrlDecode(pair[0]),
                    pair => new Field { Text = pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : string.Empty });
        }

        private static Dictionary<string, Field> ParseMultipart(byte[] body, string boundary)
        {
            var result = new Dictionary<string, Field>();
            var text = Encoding.Latin1.GetString(body);
            foreach (var part in text.Split("--" + boundary).Skip(1))
            {
                var split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (split < 0)
                    continue;
                var headers = part.Substring(0, split);
                var content = part.Substring(split + 4);
                if (content.EndsWith("\r\n"))
                    content = content.Substring(0, content.Length - 2);
                var name = Regex.Match(headers, "name=\"([^\"]*)\"").Groups[1].Value;
                var fileName = Regex.Match(headers, "filename=\"([^\"]*)\"");
                var bytes = Encoding.Latin1.GetBytes(content);
                result[name] = new Field
                {
                    Text = Encoding.UTF8.GetString(bytes),
                    Bytes = bytes,
                    FileName = fileName.Success ? fileName.Groups[1].Value : null
                };
            }
            return result;
        }

        private static void Reply(HttpListenerContext context, int status, string json)
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Stop();
            _listener.Close();
        }
    }
}
