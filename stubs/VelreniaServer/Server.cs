// Stand-in for the Velrenia waiter service (not the real service): it answers the calls DalroFen's
// SessionKeyLoader, AuthHeadersHandler and PosApiClient make, and has a tester's side under /test/.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VelreniaServer
{
    /// <summary>One PUT/POST/DELETE the server accepted.</summary>
    public sealed class ReceivedRecord
    {
        public long Seq { get; set; }
        public string Method { get; set; }
        public string Path { get; set; }
        public string Query { get; set; }
        public DateTime Time { get; set; }
        /// <summary>The FlowType header (sent with PUT orders/{id}/user), else null.</summary>
        public string FlowType { get; set; }
        /// <summary>The body as text; for menu/fullmenu/gzip the decompressed JSON; null when empty.</summary>
        public string Body { get; set; }
    }

    public sealed class Server : IDisposable
    {
        private const string Prefix = "/api/waiterapi/v1/";
        private const string GuidPattern = "[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12}";

        // The PUT/POST/DELETE routes PosApiClient calls (path after Prefix), all stored when accepted.
        private static readonly (string Method, Regex Path)[] StoredRoutes = new[]
        {
            ("PUT", "checkinRequests/{id}/status"),                   // ConfirmCheckinRequest
            ("PUT", "orderRequests/{id}/precheque"),                  // ConfirmPrechequeRequest
            ("PUT", "orderRequests/{id}/status"),                     // ConfirmOrderRequest
            ("PUT", "orderRequests/{id}/subOrder"),                   // ConfirmSubOrderRequest
            ("PUT", "orderRequests/{id}/divideFr"),                   // ConfirmDividingRequest
            ("PUT", "orderRequests/{id}/deletion"),                   // ConfirmDeletionRequest
            ("PUT", "orderRequests/{id}/orderPay"),                   // ConfirmPayOrderRequest
            ("PUT", "orderRequests/{id}/setGuestContactsForOrder"),   // ConfirmSetGuestContactsForOrderRequest
            ("PUT", "orderRequests/{id}/sendElectronicCheque"),       // ConfirmSendElectronicCheque
            ("PUT", "orders/{id}/user"),                              // UpdateUserInOrder (+ FlowType header)
            ("PUT", "orders/{id}/precheque"),                         // UpdateOrderPrechequeTime
            ("PUT", "orders/{id}/divide"),                            // DivideOrder
            ("PUT", "orders/{id}"),                                   // UpdateOrder
            ("DELETE", "orders/{id}/delete"),                         // DeleteOrder
            ("DELETE", "orders/{id}/close"),                          // CloseOrder
            ("POST", "events/send"),                                  // SendEvents
            ("POST", "menu/stoplist"),                                // UpdateStopList
            ("POST", "menu/fullmenu"),                                // UpdateFullMenu (JSON)
            ("POST", "menu/fullmenu/gzip"),                           // UpdateFullMenu (gzip multipart)
            ("POST", "payment/start"),                                // SendPaymentMessage(PaymentStartedMessage)
            ("POST", "payment/fail"),                                 // SendPaymentMessage(PaymentFailedMessage)
            ("POST", "payment/finish"),                               // SendPaymentMessage(PaymentFinishedMessage)
            ("POST", "waiters/sync"),                                 // SendWaiters
        }.Select(r => (r.Item1, new Regex("^" + Regex.Escape(Prefix) + r.Item2.Replace("{id}", GuidPattern) + "$",
            RegexOptions.IgnoreCase))).ToArray();

        private static readonly string[] Queues = { "checkin", "precheque", "order" };

        private readonly int _port;
        private readonly string _userId;
        private readonly string _userSecret;
        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private readonly HashSet<string> _sessionKeys = new HashSet<string>();
        private readonly Dictionary<string, List<JObject>> _queues = Queues.ToDictionary(q => q, q => new List<JObject>());
        private readonly Dictionary<string, JObject> _users = new Dictionary<string, JObject>();
        private readonly List<ReceivedRecord> _received = new List<ReceivedRecord>();
        private Thread _acceptThread;
        private volatile bool _stopping;

        public Server(int port, string userId, string userSecret)
        {
            _port = port;
            _userId = userId;
            _userSecret = userSecret;
            _listener.Prefixes.Add(BaseUrl);
            _listener.Prefixes.Add($"http://localhost:{_port}/");
        }

        public string BaseUrl => $"http://127.0.0.1:{_port}/";

        /// <summary>Writes one line per request; Console.WriteLine by default, null for none.</summary>
        public Action<string> Log { get; set; } = Console.WriteLine;

        public void Start()
        {
            _listener.Start();
            _acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "VelreniaServer accept" };
            _acceptThread.Start();
        }

        public void Stop()
        {
            if (_stopping) return;
            _stopping = true;
            lock (_lock) Monitor.PulseAll(_lock);
            try { _listener.Stop(); _listener.Close(); } catch (ObjectDisposedException) { }
        }

        public void Dispose() => Stop();

        // ---- the tester's side, also used by POST /test/... ----

        /// <summary>Adds a request to the "checkin", "precheque" or "order" queue. Index and TimeCreated are
        /// filled unless given; an object/array CommandData is turned into the JSON string the plug-in reads.
        /// Returns the stored request.</summary>
        public JObject AddRequest(string queue, JObject request)
        {
            if (!_queues.TryGetValue(queue ?? "", out var list))
                throw new ArgumentException("queue must be checkin, precheque or order", nameof(queue));
            var r = (JObject)request.DeepClone();
            var commandData = r["CommandData"];
            if (commandData != null && (commandData.Type == JTokenType.Object || commandData.Type == JTokenType.Array))
                r["CommandData"] = commandData.ToString(Formatting.None);
            lock (_lock)
            {
                if (r["Index"] == null || r["Index"].Type == JTokenType.Null)
                    r["Index"] = list.Count == 0 ? 1 : list.Max(x => (long)x["Index"]) + 1;
                else if (list.Any(x => (long)x["Index"] == (long)r["Index"]))
                    throw new ArgumentException($"the {queue} queue already has Index {r["Index"]}");
                else
                    r["Index"] = (long)r["Index"];
                if (r["TimeCreated"] == null || r["TimeCreated"].Type == JTokenType.Null)
                    r["TimeCreated"] = DateTime.UtcNow.ToString("o");
                list.Add(r);
                Monitor.PulseAll(_lock);
                return (JObject)r.DeepClone();
            }
        }

        /// <summary>Adds (or replaces) the guest profile answered for users?rpk={rpk}. UserId is filled unless given.</summary>
        public JObject AddUser(string rpk, JObject profile)
        {
            if (string.IsNullOrEmpty(rpk)) throw new ArgumentException("rpk is required", nameof(rpk));
            var p = (JObject)profile.DeepClone();
            p.Remove("Rpk");
            if (p["UserId"] == null || p["UserId"].Type == JTokenType.Null)
                p["UserId"] = Guid.NewGuid().ToString();
            lock (_lock) _users[rpk] = p;
            return (JObject)p.DeepClone();
        }

        /// <summary>Makes every issued session key invalid, so the next call gets 401.</summary>
        public void ExpireSessions()
        {
            lock (_lock) _sessionKeys.Clear();
        }

        /// <summary>What was received, optionally only paths containing pathFilter, only those with Seq > since.</summary>
        public IReadOnlyList<ReceivedRecord> Received(string pathFilter = null, long since = 0)
        {
            lock (_lock)
                return _received.Where(r => r.Seq > since &&
                        (string.IsNullOrEmpty(pathFilter) || r.Path.IndexOf(pathFilter, StringComparison.OrdinalIgnoreCase) >= 0))
                    .ToList();
        }

        // ---- HTTP ----

        private void AcceptLoop()
        {
            while (!_stopping)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); }
                catch (Exception) { if (_stopping) return; continue; }
                new Thread(() => Handle(ctx)) { IsBackground = true }.Start();
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            int status;
            string body = null;
            try
            {
                byte[] raw;
                using (var ms = new MemoryStream()) { req.InputStream.CopyTo(ms); raw = ms.ToArray(); }
                var query = Regex.Replace(req.Url.Query, "(userSecret=)[^&]*", "$1***", RegexOptions.IgnoreCase);
                Log?.Invoke($"{DateTime.Now:HH:mm:ss.fff} {req.HttpMethod} {req.Url.AbsolutePath}{query} ({raw.Length} bytes)");
                (status, body) = Route(req, raw);
            }
            catch (Exception e)
            {
                (status, body) = (500, Error(e.Message));
            }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(body ?? "");
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
                if (status >= 400)
                    Log?.Invoke($"{DateTime.Now:HH:mm:ss.fff}   -> {status} {body}");
            }
            catch (Exception) { /* client went away */ }
        }

        private (int, string) Route(HttpListenerRequest req, byte[] raw)
        {
            var method = req.HttpMethod.ToUpperInvariant();
            var path = req.Url.AbsolutePath;
            var q = req.QueryString;

            // SessionKeyLoader.LoadSessionKey: GET api/session?userId=&userSecret=, answer is a JSON string
            if (Is(path, "/api/session"))
            {
                if (method != "GET") return (405, Error("method not allowed"));
                if (q["userId"] != _userId || q["userSecret"] != _userSecret)
                    return (401, Error("unknown userId or userSecret"));
                var key = Guid.NewGuid().ToString("N");
                lock (_lock) _sessionKeys.Add(key);
                return (200, JsonConvert.ToString(key));
            }

            if (path.StartsWith("/test/", StringComparison.OrdinalIgnoreCase))
                return RouteTest(method, path, q, raw);

            // PosApiClient.GetAllRequests (long polling) and GetProfileByPaymentCode
            bool isRequests = method == "GET" && Is(path, Prefix + "requests");
            bool isUsers = method == "GET" && Is(path, Prefix + "users");
            bool isStored = StoredRoutes.Any(r => r.Method == method && r.Path.IsMatch(path));
            if (!isRequests && !isUsers && !isStored)
                return (404, Error("no such endpoint"));

            // AuthHeadersHandler: every call carries the key in the Session header
            var session = req.Headers["Session"];
            lock (_lock)
                if (string.IsNullOrEmpty(session) || !_sessionKeys.Contains(session))
                    return (401, Error("session key missing or expired"));

            if (isRequests) return GetRequests(req);
            if (isUsers)
            {
                var rpk = q["rpk"];
                if (string.IsNullOrEmpty(rpk)) return (400, Error("rpk is required"));
                lock (_lock)
                    return _users.TryGetValue(rpk, out var profile)
                        ? (200, profile.ToString(Formatting.None))
                        : (404, Error("no user with rpk " + rpk));
            }
            return Store(req, method, path, raw);
        }

        private (int, string) GetRequests(HttpListenerRequest req)
        {
            var q = req.QueryString;
            if (!long.TryParse(q["checkinOffset"], out var checkinOffset) ||
                !long.TryParse(q["prechequeOffset"], out var prechequeOffset) ||
                !long.TryParse(q["orderOffset"], out var orderOffset))
                return (400, Error("checkinOffset, prechequeOffset and orderOffset must be numbers"));
            int.TryParse(req.Headers["Long-Polling"], out var waitMs);

            var deadline = DateTime.UtcNow.AddMilliseconds(Math.Max(0, waitMs));
            lock (_lock)
            {
                while (true)
                {
                    var checkins = After("checkin", checkinOffset);
                    var precheques = After("precheque", prechequeOffset);
                    var orders = After("order", orderOffset);
                    var left = deadline - DateTime.UtcNow;
                    if (checkins.Count + precheques.Count + orders.Count > 0 || left <= TimeSpan.Zero || _stopping)
                    {
                        // BatchRequests
                        var batch = new JObject
                        {
                            ["ServerTime"] = DateTimeOffset.UtcNow.ToString("o"),
                            ["CheckinRequests"] = new JArray(checkins),
                            ["PrechequeRequests"] = new JArray(precheques),
                            ["OrderRequests"] = new JArray(orders),
                        };
                        return (200, batch.ToString(Formatting.None));
                    }
                    Monitor.Wait(_lock, left);
                }
            }
        }

        private List<JObject> After(string queue, long offset) =>
            _queues[queue].Where(r => (long)r["Index"] > offset).OrderBy(r => (long)r["Index"]).ToList();

        private (int, string) Store(HttpListenerRequest req, string method, string path, byte[] raw)
        {
            string body = null;
            if (Regex.IsMatch(path, "/menu/fullmenu/gzip$", RegexOptions.IgnoreCase))
            {
                try { body = Gunzip(MultipartFirstPart(raw, req.ContentType)); }
                catch (Exception e) { return (400, Error("cannot read gzip multipart: " + e.Message)); }
            }
            else if (raw.Length > 0)
            {
                body = Encoding.UTF8.GetString(raw);
            }
            if (body != null)
            {
                try { ParseJson(body); }
                catch (JsonException e) { return (400, Error("body is not JSON: " + e.Message)); }
            }
            lock (_lock)
                _received.Add(new ReceivedRecord
                {
                    Seq = _received.Count + 1,
                    Method = method,
                    Path = path,
                    Query = req.Url.Query,
                    Time = DateTime.Now,
                    FlowType = req.Headers["FlowType"],
                    Body = body,
                });
            return (200, "");
        }

        private (int, string) RouteTest(string method, string path, System.Collections.Specialized.NameValueCollection q, byte[] raw)
        {
            var m = Regex.Match(path, "^/test/requests/(checkin|precheque|order)$", RegexOptions.IgnoreCase);
            if (m.Success && method == "POST")
            {
                if (!(TryParseBody(raw) is JObject request)) return (400, Error("body must be a JSON object"));
                try { return (200, AddRequest(m.Groups[1].Value.ToLowerInvariant(), request).ToString(Formatting.None)); }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException)
                { return (400, Error(e.Message)); }
            }
            if (Is(path, "/test/users") && method == "POST")
            {
                if (!(TryParseBody(raw) is JObject profile)) return (400, Error("body must be a JSON object"));
                var rpk = (string)profile["Rpk"] ?? q["rpk"];
                if (string.IsNullOrEmpty(rpk)) return (400, Error("Rpk is required (in the body or ?rpk=)"));
                return (200, AddUser(rpk, profile).ToString(Formatting.None));
            }
            if (Is(path, "/test/expire") && method == "POST")
            {
                ExpireSessions();
                return (200, "");
            }
            if (Is(path, "/test/received") && method == "GET")
            {
                long.TryParse(q["since"], out var since);
                var list = new JArray(Received(q["path"], since).Select(r => new JObject
                {
                    ["Seq"] = r.Seq,
                    ["Method"] = r.Method,
                    ["Path"] = r.Path,
                    ["Query"] = r.Query,
                    ["Time"] = r.Time.ToString("o"),
                    ["FlowType"] = r.FlowType,
                    ["Body"] = r.Body == null ? null : ParseJson(r.Body),
                }));
                return (200, list.ToString(Formatting.Indented));
            }
            return (404, Error("no such test endpoint"));
        }

        // ---- helpers ----

        private static bool Is(string path, string expected) =>
            string.Equals(path.TrimEnd('/'), expected, StringComparison.OrdinalIgnoreCase);

        private static string Error(string message) => new JObject { ["Message"] = message }.ToString(Formatting.None);

        private static JToken TryParseBody(byte[] raw)
        {
            try { return ParseJson(Encoding.UTF8.GetString(raw)); }
            catch (JsonException) { return null; }
        }

        // Parses without turning date strings into dates, so bodies are kept as sent.
        private static JToken ParseJson(string text)
        {
            using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
            {
                var token = JToken.ReadFrom(reader);
                if (reader.Read()) throw new JsonReaderException("extra content after the JSON value");
                return token;
            }
        }

        // PosApiClient sends the gzip stream as the only part of a MultipartContent (multipart/mixed).
        private static byte[] MultipartFirstPart(byte[] raw, string contentType)
        {
            if (raw.Length >= 2 && raw[0] == 0x1f && raw[1] == 0x8b) return raw; // plain gzip body
            var bm = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
            if (!bm.Success) throw new InvalidDataException("no multipart boundary in Content-Type");
            var delimiter = Encoding.ASCII.GetBytes("--" + bm.Groups[1].Value);
            int start = IndexOf(raw, delimiter, 0);
            if (start < 0) throw new InvalidDataException("multipart boundary not found");
            int headersEnd = IndexOf(raw, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
            if (headersEnd < 0) throw new InvalidDataException("multipart part has no header end");
            int dataStart = headersEnd + 4;
            int end = IndexOf(raw, Encoding.ASCII.GetBytes("\r\n--" + bm.Groups[1].Value), dataStart);
            if (end < 0) throw new InvalidDataException("multipart closing boundary not found");
            return raw.Skip(dataStart).Take(end - dataStart).ToArray();
        }

        private static string Gunzip(byte[] data)
        {
            using (var gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var reader = new StreamReader(gz, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        private static int IndexOf(byte[] haystack, byte[] needle, int from)
        {
            for (int i = from; i <= haystack.Length - needle.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && haystack[i + j] == needle[j]) j++;
                if (j == needle.Length) return i;
            }
            return -1;
        }
    }
}
