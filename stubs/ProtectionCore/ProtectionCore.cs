// Stand-in for the protection core, the Windows service that does real-time protection and is not
// part of this project. It listens on 127.0.0.1 only and keeps what the program's client
// (ProtectionManagerClient) asks of it: whether it protects, the paths whose detections it lets
// be, and the events it reports. It finds nothing by itself; a detection is raised through it.
//   GET  /state                    -> "on" or "off"
//   POST /start, /stop             -> protects or stops; "on" or "off"
//   POST /ignore (path)            -> detections of the path are let be, "OK"
//   POST /detection (path[, kind]) -> while it protects and the path is not let be, records the
//                                     event (kind Detection unless given) and answers its id;
//                                     else "off" or "ignored"
//   GET  /events?after=N           -> "state lastId", then "id|kind|path" a line for each event
//                                     after N (none for a negative N)
// Usage: ProtectionCore.exe [port] (default 8792). The program finds it through its
// PROTECTION_CORE setting. Raise a detection with
//   curl -d path=/some/file http://127.0.0.1:8792/detection
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace AlraVia.Stubs
{
    public class ProtectionCore : IDisposable
    {
        public readonly int Port;
        public bool Protecting;
        public readonly List<string> Ignored = new List<string>();
        public readonly List<string> Events = new List<string>();

        private readonly HttpListener listener = new HttpListener();

        public ProtectionCore(int port)
        {
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public string Address { get { return "http://127.0.0.1:" + Port + "/"; } }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch { return; }
                    ThreadPool.QueueUserWorkItem(_ => handle(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            try { listener.Stop(); listener.Close(); } catch { }
        }

        /// <summary>Reports a detection of the path, as the core does when it finds one; its id, or why there is none.</summary>
        public string Detect(string path, string kind = "Detection")
        {
            lock (Events)
            {
                if (!Protecting) return "off";
                if (Ignored.Contains(path, StringComparer.OrdinalIgnoreCase)) return "ignored";
                Events.Add(kind + "|" + path);
                return Events.Count.ToString();
            }
        }

        private string state { get { return Protecting ? "on" : "off"; } }

        private void handle(HttpListenerContext context)
        {
            string reply;
            int status = 200;
            try
            {
                string path = context.Request.Url.AbsolutePath.Trim('/');
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                NameValueCollection form = HttpUtility.ParseQueryString(body);
                lock (Events)
                {
                    switch (path)
                    {
                        case "state": reply = state; break;
                        case "start": Protecting = true; reply = state; break;
                        case "stop": Protecting = false; reply = state; break;
                        case "ignore": Ignored.Add(form["path"] ?? ""); reply = "OK"; break;
                        case "detection": reply = Detect(form["path"] ?? "", form["kind"] ?? "Detection"); break;
                        case "events": reply = events(context.Request.QueryString["after"]); break;
                        default: status = 404; reply = "not found"; break;
                    }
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

        private string events(string afterText)
        {
            long after;
            if (!long.TryParse(afterText, out after)) after = -1;
            StringBuilder reply = new StringBuilder(state + " " + Events.Count);
            for (int id = (int)Math.Max(after, 0) + 1; after >= 0 && id <= Events.Count; id++)
                reply.Append("\n" + id + "|" + Events[id - 1]);
            return reply.ToString();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8792;
            using (ProtectionCore core = new ProtectionCore(port))
            {
                core.Start();
                Console.WriteLine("listening on 127.0.0.1:" + port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
