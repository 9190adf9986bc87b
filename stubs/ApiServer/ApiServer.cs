// Stand-in for the product API server, which is not part of this project. It listens on
// 127.0.0.1 only and does the server's work for the engine's API client (APIManager):
//   GET  /ping                       -> "OK"
//   POST /register (uuid, product …) -> records the registration, "OK"
//   POST /scan (hashes, one a line)  -> "sha1|status|name|risk" a line: HasResults (3) with the
//                                       name and risk for a hash on its known-bad list, else Clean (2)
//   POST /report (report)            -> the verdict XML for the SHA-1 inside the encrypted report
//   POST /content (sha1, content)    -> records the script text, "1"
//   POST /submit?name=… (file bytes) -> records the upload, "OK"
//   POST /event (fields)             -> records the event, "OK"
//   GET  /whitelist                  -> its whitelist (whitelist.txt), a line each
//   GET  /signatures?version=N       -> its signatures.txt when that is newer than N, else ""
//   GET  /update?version=V           -> an update URL when LatestVersion is newer than V, else ""
//   GET  /installer?name=N           -> the download URL of installer N
//   GET  /download/<name>            -> that installer: a small unsigned file
//   GET  /token, /time               -> a fresh token; the time in seconds since 1970
// Known-bad hashes come from known_bad.txt beside it (sha1|name|risk) and AddKnownBad.
// Usage: ApiServer.exe [port] [latest version] (default 8791, no newer version). The engine finds it through its API_SERVER setting.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace AlraVia.Stubs
{
    public class ApiServer : IDisposable
    {
        public const int StatusClean = 2, StatusHasResults = 3;

        public readonly int Port;
        public readonly Dictionary<string, KeyValuePair<string, string>> KnownBad = new Dictionary<string, KeyValuePair<string, string>>(StringComparer.OrdinalIgnoreCase);
        public readonly List<NameValueCollection> Registrations = new List<NameValueCollection>();
        public readonly List<NameValueCollection> Events = new List<NameValueCollection>();
        public readonly List<string> ScannedHashes = new List<string>();
        public readonly List<string> Uploads = new List<string>();
        public readonly Dictionary<string, string> Contents = new Dictionary<string, string>();
        public string LatestVersion = "";
        public string Folder;

        private readonly HttpListener listener = new HttpListener();
        private Thread thread;

        public ApiServer(int port, string folder = null)
        {
            Port = port;
            Folder = folder ?? Path.GetDirectoryName(new Uri(typeof(ApiServer).Assembly.CodeBase).LocalPath);
            string list = Path.Combine(Folder, "known_bad.txt");
            if (File.Exists(list))
            {
                foreach (string line in File.ReadAllLines(list).Where(l => l.Length > 0 && !l.StartsWith("#")))
                {
                    string[] fields = line.Split('|');
                    if (fields.Length == 3) AddKnownBad(fields[0], fields[1], fields[2]);
                }
            }
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public string Address { get { return "http://127.0.0.1:" + Port + "/"; } }

        public void AddKnownBad(string sha1, string name, string risk)
        {
            lock (KnownBad) KnownBad[sha1.Trim()] = new KeyValuePair<string, string>(name, risk);
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch { return; }
                    ThreadPool.QueueUserWorkItem(_ => handle(context));
                }
            }) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            try { listener.Stop(); listener.Close(); } catch { }
        }

        private void handle(HttpListenerContext context)
        {
            string reply;
            int status = 200;
            try
            {
                string path = context.Request.Url.AbsolutePath.Trim('/');
                NameValueCollection query = context.Request.QueryString;
                byte[] body;
                using (MemoryStream buffer = new MemoryStream())
                {
                    context.Request.InputStream.CopyTo(buffer);
                    body = buffer.ToArray();
                }
                NameValueCollection form = context.Request.HttpMethod == "POST" && path != "submit" ? HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body)) : new NameValueCollection();
                switch (path)
                {
                    case "ping": reply = "OK"; break;
                    case "register": lock (Registrations) Registrations.Add(form); reply = "OK"; break;
                    case "event": lock (Events) Events.Add(form); reply = "OK"; break;
                    case "scan": reply = string.Join("\n", (form["hashes"] ?? "").Split('\n').Where(h => h.Trim().Length > 0).Select(h => verdictLine(h.Trim()))); break;
                    case "report": reply = report(form["report"] ?? ""); break;
                    case "content": lock (Contents) Contents[form["sha1"] ?? ""] = form["content"] ?? ""; reply = "1"; break;
                    case "submit": lock (Uploads) Uploads.Add((query["name"] ?? "") + "|" + sha1(body)); reply = "OK"; break;
                    case "whitelist": reply = readText("whitelist.txt"); break;
                    case "signatures": reply = signatures(query["version"]); break;
                    case "update": reply = newer(LatestVersion, query["version"]) ? Address + "download/update.exe?update=" + LatestVersion : ""; break;
                    case "installer": reply = Address + "download/" + Uri.EscapeDataString(query["name"] ?? ""); break;
                    case "token": reply = Guid.NewGuid().ToString("N"); break;
                    case "time": reply = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString(CultureInfo.InvariantCulture); break;
                    default:
                        if (path.StartsWith("download/")) { reply = "MZ unsigned installer stand-in: " + path.Substring(9); break; }
                        status = 404; reply = "not found"; break;
                }
            }
            catch (Exception ex)
            {
                status = 500;
                reply = ex.Message;
            }
            byte[] data = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        private string verdictLine(string hash)
        {
            lock (ScannedHashes) ScannedHashes.Add(hash);
            KeyValuePair<string, string> bad;
            lock (KnownBad)
            {
                return KnownBad.TryGetValue(hash, out bad) ? hash + "|" + StatusHasResults + "|" + bad.Key + "|" + bad.Value : hash + "|" + StatusClean + "||Clean";
            }
        }

        // The report is the engine's encrypted, compressed XML (StringCrypt.e); its sha1 element names the file.
        private string report(string encrypted)
        {
            string xml = decrypt(encrypted);
            Match match = Regex.Match(xml, "<sha1>([0-9a-fA-F]{40})</sha1>");
            if (!match.Success) return "";
            string[] fields = verdictLine(match.Groups[1].Value).Split('|');
            return "<verdict sha1=\"" + fields[0] + "\" status=\"" + fields[1] + "\" name=\"" + SecurityElement.Escape(fields[2]) + "\" risk=\"" + fields[3] + "\" />";
        }

        private static string decrypt(string encrypted)
        {
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes("Reason.rsEngine.StringCrypt", Encoding.UTF8.GetBytes("Reason.StringCrypt"), 1000))
            using (Aes aes = Aes.Create())
            {
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
                byte[] data = Convert.FromBase64String(encrypted);
                data = aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
                using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private string readText(string name)
        {
            string file = Path.Combine(Folder, name);
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        private string signatures(string version)
        {
            string text = readText("signatures.txt");
            Match match = Regex.Match(text, @"^version\|(\d+)", RegexOptions.Multiline);
            long theirs, mine;
            return match.Success && long.TryParse(match.Groups[1].Value, out mine) && (!long.TryParse(version, out theirs) || mine > theirs) ? text : "";
        }

        private static bool newer(string latest, string version)
        {
            Version a, b;
            return Version.TryParse(latest, out a) && (!Version.TryParse(version, out b) || a > b);
        }

        private static string sha1(byte[] data)
        {
            using (SHA1 hash = SHA1.Create()) return BitConverter.ToString(hash.ComputeHash(data)).Replace("-", "").ToLowerInvariant();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8791;
            using (ApiServer server = new ApiServer(port))
            {
                if (args.Length > 1) server.LatestVersion = args[1];
                server.Start();
                Console.WriteLine("listening on 127.0.0.1:" + port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
