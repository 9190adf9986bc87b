// Stand-in for the engine service, a Windows service that is not part of this project. It does
// what the engine's client (EngineServiceManager.CommunicationClientManager) needs from it: it
// watches the exchange folder for request files "<ticks>.req" holding "CLIENT<pid>:<message>"
// (a shutdown message comes without the mark), takes each one away and answers in "<ticks>.txt":
//   getcommunicationinformation -> "engine service stand-in, pid <pid>, <n> requests answered"
//   restartrf2                  -> "restarted" (its counters start again)
//   shutdown…                   -> "shutting down", and it stops
//   anything else               -> "unknown request: <message>"
// Usage: EngineService.exe <exchange folder>; the engine finds the folder through its
// ENGINE_SERVICE_FOLDER setting (by default EngineService in the engine's data folder).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace AlraVia.Stubs
{
    public class EngineService : IDisposable
    {
        public readonly string Folder;
        public int Answered;
        public readonly ManualResetEvent Stopped = new ManualResetEvent(false);
        private readonly FileSystemWatcher watcher;
        private readonly HashSet<string> taken = new HashSet<string>();

        [System.Runtime.InteropServices.DllImport("libc", SetLastError = true)]
        private static extern int link(string existing, string created);

        public EngineService(string folder)
        {
            Folder = folder;
            Directory.CreateDirectory(folder);
            watcher = new FileSystemWatcher(folder, "*.req");
            watcher.Created += (sender, e) => take(e.FullPath);
            watcher.Changed += (sender, e) => take(e.FullPath);
            watcher.EnableRaisingEvents = true;
            foreach (string request in Directory.GetFiles(folder, "*.req")) take(request);
        }

        private void take(string path)
        {
            string content;
            lock (taken)
            {
                if (taken.Contains(path)) return;
                try { content = File.ReadAllText(path); }
                catch (IOException) { return; }
                // A request still being written is taken on its next change.
                if (content.Length == 0) return;
                taken.Add(path);
                try { File.Delete(path); } catch (IOException) { }
            }
            string message = content;
            if (message.StartsWith("CLIENT") && message.IndexOf(':') > 0) message = message.Substring(message.IndexOf(':') + 1);
            string reply;
            bool stop = false;
            if (message.StartsWith("shutdown")) { reply = "shutting down"; stop = true; }
            else if (message == "getcommunicationinformation") reply = "engine service stand-in, pid " + Process.GetCurrentProcess().Id + ", " + Answered + " requests answered";
            else if (message.StartsWith("restartrf2")) { Answered = 0; reply = "restarted"; }
            else reply = "unknown request: " + message;
            Interlocked.Increment(ref Answered);
            string answer = Path.Combine(Folder, Path.GetFileNameWithoutExtension(path) + ".txt");
            // The answer appears whole: written beside the folder, linked in, then touched so the
            // client's watcher (which listens to changes only) sees it; one written in place can
            // be read while still empty, and the client drops an empty answer.
            string draft = Path.Combine(Path.GetDirectoryName(Folder.TrimEnd(Path.DirectorySeparatorChar)), Path.GetFileName(answer) + ".draft");
            File.WriteAllText(draft, reply);
            try
            {
                if (link(draft, answer) != 0) throw new IOException("link failed");
                File.Delete(draft);
                File.SetLastWriteTimeUtc(answer, DateTime.UtcNow);
            }
            catch (Exception)
            {
                File.Move(draft, answer);
            }
            if (stop) Stopped.Set();
        }

        public void Dispose()
        {
            watcher.EnableRaisingEvents = false;
            watcher.Dispose();
        }

        public static void Main(string[] args)
        {
            using (EngineService service = new EngineService(args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AlraVia", "Engine", "EngineService")))
            {
                Console.WriteLine("answering requests in " + service.Folder);
                service.Stopped.WaitOne();
            }
        }
    }
}
