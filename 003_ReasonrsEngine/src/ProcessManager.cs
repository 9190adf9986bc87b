using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{
    /// <summary>
    /// The processes that start while real-time protection is on. A process whose file has no
    /// verdict yet is reported by ProcessStartedFirstSeenNotDetectedEvent, then its file is sent
    /// to the cloud, which raises FileScanManager.ScanCompletedEvent with the verdict cached.
    /// The client of the protection core runs the watch while the core protects.
    /// </summary>
    public static class ProcessManager
    {
        public delegate void ProcessStartedFirstSeenNotDetectedEventHandler(int PID, object fullPath);

        public static event ProcessStartedFirstSeenNotDetectedEventHandler ProcessStartedFirstSeenNotDetectedEvent;

        private const int WatchIntervalMS = 250;
        private static Thread watcher;
        private static bool watching;

        /// <summary>Starts or ends the watch; the processes running when it starts count as seen.</summary>
        internal static void watch(bool on)
        {
            lock (typeof(ProcessManager))
            {
                watching = on;
                if (!on || watcher != null)
                    return;
                watcher = new Thread(run) { IsBackground = true, Name = "ProcessManager" };
                watcher.Start();
            }
        }

        private static void run()
        {
            HashSet<int> seen = runningIds();
            // A new process is looked at one round later, once it runs its own file: right
            // after it is made it still runs its parent's.
            List<int> started = new List<int>();
            while (true)
            {
                Thread.Sleep(WatchIntervalMS);
                lock (typeof(ProcessManager))
                {
                    if (!watching)
                    {
                        watcher = null;
                        return;
                    }
                }
                HashSet<int> running = runningIds();
                // Without a listener nothing is reported and no file is sent.
                if (ProcessStartedFirstSeenNotDetectedEvent != null)
                {
                    foreach (int pid in started)
                    {
                        if (running.Contains(pid))
                            processStarted(pid);
                    }
                }
                started = running.Where(pid => !seen.Contains(pid)).ToList();
                seen = running;
            }
        }

        private static HashSet<int> runningIds()
        {
            HashSet<int> ids = new HashSet<int>();
            foreach (Process process in Process.GetProcesses())
            {
                ids.Add(process.Id);
                process.Dispose();
            }
            return ids;
        }

        /// <summary>Reports a started process whose file is first seen, then has its file scanned.</summary>
        internal static void processStarted(int pid)
        {
            try
            {
                string path = ProcessesUtils.getFilePathForMainProcess(pid, true);
                if (path.Length == 0 || !File.Exists(path))
                    return;
                FileObject fileObject = new FileObject(path);
                if (fileObject.SHA1.Length == 0 || new ScanObject(fileObject.SHA1).ScanDetermination != ScanDetermination.NotScanned)
                    return;
                ProcessStartedFirstSeenNotDetectedEvent?.Invoke(pid, path);
                scanFile(fileObject);
            }
            catch (Exception ex)
            {
                LogManager.logError("ProcessManager", "ProcessManager", "processStarted", pid.ToString(), ex);
            }
        }

        private static void scanFile(FileObject fileObject)
        {
            Dictionary<string, FileObject> fileObjects = new Dictionary<string, FileObject> { { FileScanManager.fixPath(fileObject.FilePath), fileObject } };
            List<string> scanned, detections;
            float progress = 0;
            StringBuilder debug = new StringBuilder();
            bool resultsPull;
            FileScanManager.scanBulk(ref fileObjects, new List<string> { fileObject.SHA1 }, out scanned, out detections, ref progress, 100, false, ref debug, out resultsPull, ScanManager.ScanTypes.QuickScan);
            ScanObject.saveScanCache();
        }
    }
}
