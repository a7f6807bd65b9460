// Stand-in for the game's server: listens on localhost:5000, checks request signatures, signs replies and hands each API path to its handler.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
    /// <summary>
    /// One API request: its path, form fields and headers, and the player who sent it.
    /// </summary>
    class Request
    {
        public string Path;
        public Dictionary<string, string> Form = new Dictionary<string, string>();
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
        public Player Player;
        public long Now;

        public string Str(string key, string fallback = "")
        {
            string v;
            return Form.TryGetValue(key, out v) ? v : fallback;
        }

        public long Long(string key, long fallback = 0)
        {
            long v;
            return long.TryParse(Str(key), out v) ? v : fallback;
        }

        public int Int(string key, int fallback = 0)
        {
            return (int)Long(key, fallback);
        }

        public bool Bool(string key)
        {
            string v = Str(key).ToLowerInvariant();
            return v == "1" || v == "true";
        }

        /// <summary>
        /// A field that holds JSON text, parsed; null when it is absent.
        /// </summary>
        public object JsonField(string key)
        {
            string v = Str(key, null);
            return string.IsNullOrEmpty(v) ? null : Json.Read(v);
        }

        public List<long> Ids(string key)
        {
            var list = JsonField(key) as List<object>;
            if (list == null)
            {
                string v = Str(key);
                return v.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => long.Parse(s.Trim())).ToList();
            }
            return list.Select(o => Convert.ToInt64(o)).ToList();
        }
    }

    /// <summary>
    /// A reply with an error code other than SUCCESS.
    /// </summary>
    class ApiError : Exception
    {
        public readonly int Code;
        public readonly Dictionary<string, object> Explanation;

        public ApiError(int code, string description, Dictionary<string, object> explanation = null) : base(description)
        {
            Code = code;
            Explanation = explanation;
        }
    }

    static class Program
    {
        public const string InitialCommonKey = "initial dummy";

        static readonly Dictionary<string, Func<Request, Dictionary<string, object>>> routes = new Dictionary<string, Func<Request, Dictionary<string, object>>>();
        static readonly HashSet<string> accountPaths = new HashSet<string>();
        public static MasterDb Master;
        public static readonly World World = new World();

        public static void Route(string path, Func<Request, Dictionary<string, object>> handler, bool account = false)
        {
            routes["/" + path.TrimStart('/')] = handler;
            if (account)
            {
                accountPaths.Add("/" + path.TrimStart('/'));
            }
        }

        static int Main(string[] args)
        {
            string root = FindRoot();
            Master = new MasterDb(Path.Combine(Path.Combine(root, "src"), "MasterData"));
            AccountApi.Register();
            PlayerApi.Register();
            InteriorApi.Register();
            DeckApi.Register();
            BattleApi.Register();
            AllianceApi.Register();
            SocialApi.Register();
            MiscApi.Register(args.Length > 0 ? args[0] : null);

            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:5000/");
            listener.Start();
            Console.WriteLine("listening on http://localhost:5000/ (" + routes.Count + " API paths)");
            while (true)
            {
                var ctx = listener.GetContext();
                try
                {
                    Serve(ctx);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    try
                    {
                        ctx.Response.StatusCode = 500;
                        ctx.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        static string FindRoot()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppDomain.CurrentDomain.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(Path.Combine(dir.FullName, "src"), "Client.csproj")))
                    {
                        return dir.FullName;
                    }
                }
            }
            return Directory.GetCurrentDirectory();
        }

        static void Serve(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery);
            if (path == "/test/clientdb" || path == "/md/client.db")
            {
                Send(ctx, 200, Master.Encrypted, "application/octet-stream", null);
                return;
            }
            if (path.StartsWith("/ab/"))
            {
                // A bundle the master data lists is served blank: the engine stand-in's bundles hold no assets.
                bool listed;
                lock (World)
                {
                    listed = Master.Query("SELECT filename FROM asset_bundle_list_m WHERE filename = @p0", path.Substring(path.LastIndexOf('/') + 1)).Count > 0;
                }
                Send(ctx, listed ? 200 : 404, listed ? new byte[0] : Encoding.UTF8.GetBytes("not found"), "application/octet-stream", null);
                return;
            }
            Func<Request, Dictionary<string, object>> handler;
            if (!routes.TryGetValue(path, out handler))
            {
                Send(ctx, 404, Encoding.UTF8.GetBytes("not found"), "text/plain", null);
                return;
            }
            var req = new Request { Path = path, Now = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
            foreach (string key in ctx.Request.Headers.AllKeys)
            {
                req.Headers[key.ToUpperInvariant()] = ctx.Request.Headers[key];
            }
            string body;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            ParseForm(body, ctx.Request.ContentType, req.Form);

            Dictionary<string, object> reply;
            try
            {
                lock (World)
                {
                    Authenticate(req, accountPaths.Contains(path));
                    reply = handler(req) ?? new Dictionary<string, object>();
                }
                reply["error_code"] = 0;
            }
            catch (ApiError e)
            {
                reply = new Dictionary<string, object>
                {
                    { "error_code", e.Code },
                    { "description", e.Message },
                    { "payload", Json.Write(req.Form) },
                };
                if (e.Explanation != null)
                {
                    reply["explanation"] = e.Explanation;
                }
                Console.WriteLine("  -> error " + e.Code + ": " + e.Message);
            }
            reply["timestamp"] = req.Now;
            string text = Json.Write(reply);
            Send(ctx, 200, Encoding.UTF8.GetBytes(text), "application/json", Hmac(text, APIConfig.responseCommonKey));
        }

        /// <summary>
        /// The request signature: HMAC-SHA1 of the fields and the request path, "key:value" sorted by key and joined by "_",
        /// with the player's common key. Account calls come before the player has a key, or on a new one.
        /// </summary>
        static void Authenticate(Request req, bool account)
        {
            string personId;
            if (req.Headers.TryGetValue("X-PERSON-ID", out personId))
            {
                req.Player = World.Find(int.Parse(personId));
            }
            var keys = new List<string>();
            if (req.Player != null)
            {
                keys.Add(req.Player.CommonKey);
            }
            if (account)
            {
                keys.Add(InitialCommonKey);
                keys.AddRange(World.Players.Select(p => p.CommonKey));
            }
            string sign;
            req.Headers.TryGetValue("X-AUTH-SIGNATURE", out sign);
            string raw = SignedText(req);
            if (sign == null || !keys.Any(k => Hmac(raw, k) == sign))
            {
                throw new ApiError(1008, "request signature mismatch");
            }
            if (account)
            {
                return;
            }
            string token;
            req.Headers.TryGetValue("X-AUTH-TOKEN", out token);
            if (req.Player == null || string.IsNullOrEmpty(req.Player.Token) || token != req.Player.Token)
            {
                throw new ApiError(1005, "invalid token");
            }
            req.Player.LastSeen = req.Now;
            req.Player.LoginBonusTaken |= req.Path != "/interior/save";
        }

        static string SignedText(Request req)
        {
            var sorted = new SortedDictionary<string, string>();
            sorted.Add("request_path", req.Path);
            foreach (var kv in req.Form)
            {
                sorted.Add(kv.Key.ToLower(), kv.Value);
            }
            return string.Join("_", sorted.Select(kv => kv.Key + ":" + kv.Value));
        }

        public static string Hmac(string text, string key)
        {
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
            {
                return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        static void ParseForm(string body, string contentType, Dictionary<string, string> form)
        {
            if (contentType != null && contentType.StartsWith("multipart/form-data"))
            {
                string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
                foreach (var part in body.Split(new[] { boundary }, StringSplitOptions.None))
                {
                    int nameAt = part.IndexOf("name=\"");
                    int headerEnd = part.IndexOf("\r\n\r\n");
                    if (nameAt < 0 || headerEnd < 0)
                    {
                        continue;
                    }
                    string name = part.Substring(nameAt + 6, part.IndexOf('"', nameAt + 6) - nameAt - 6);
                    string value = part.Substring(headerEnd + 4);
                    form[name] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
                }
                return;
            }
            foreach (var pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                form[Unescape(key)] = Unescape(value);
            }
        }

        static string Unescape(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        static void Send(HttpListenerContext ctx, int status, byte[] data, string contentType, string signature)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType;
            if (signature != null)
            {
                ctx.Response.Headers["X-AUTH-SIGNATURE"] = signature;
            }
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }
    }
}
