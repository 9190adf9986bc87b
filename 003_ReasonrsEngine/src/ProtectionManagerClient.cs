using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Threading;
using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{
    /// <summary>
    /// The program's client of the protection core, the service that does real-time protection.
    /// The client asks the core to start or stop protecting, tells it which detections to let be,
    /// and passes on the events the core reports: its detections and its state. The core's address
    /// is the PROTECTION_CORE setting, by default the core stand-in on this machine
    /// (stubs/ProtectionCore). Without a core, start reports CoreNotRunning and protection is off.
    /// </summary>
    public static class ProtectionManagerClient
    {
        public enum ProtectionEvents
        {
            Detection,
            DetectionHandled,
            DetectionSafemodeRequired,
            DetectionRebootRequired,
            ProtectionStateChanged,
            Unchecky
        }

        public delegate void ProtectionEventHandler(ProtectionEvents protectionEvent, object data, bool notify);

        /// <summary>Raised for each event the core reports: a detection, its handling, a state change.</summary>
        public static event ProtectionEventHandler ProtectionEvent;

        public const string CoreSetting = "PROTECTION_CORE";
        private const string DefaultCore = "http://127.0.0.1:8792/";
        private const int TimeoutMS = 5000;
        private const int WatchIntervalMS = 1000;

        private static Thread watcher;
        private static long lastEventId = -1;

        /// <summary>True when this process talks to a core running beside it rather than hosting one.</summary>
        public static bool RunAsClient { get; set; }

        /// <summary>True while the core protects.</summary>
        public static bool IsActive { get; private set; }

        public static bool IsStarting { get; private set; }

        public static bool IsProtecting { get { return IsActive; } }

        public static bool ProtectionPaused { get { return !IsActive; } }

        public static void EnableProtection(bool enable)
        {
            if (enable)
                start(false);
            else
                stop();
        }

        public static bool start(bool default_thread)
        {
            ProtectionManager.ErrorsStart error;
            string details;
            return start(out error, out details, default_thread);
        }

        /// <summary>Asks the core to protect; false, with the error, when it could not.</summary>
        public static bool start(out ProtectionManager.ErrorsStart error, out string details, bool default_thread)
        {
            IsStarting = true;
            try
            {
                string state = post("start", new NameValueCollection());
                setActive(state.StartsWith("on"));
                error = IsActive ? ProtectionManager.ErrorsStart.Success : ProtectionManager.ErrorsStart.Failed;
                details = IsActive ? "" : "The protection core answered: " + state;
            }
            catch (WebException ex)
            {
                error = ProtectionManager.ErrorsStart.CoreNotRunning;
                details = ex.Message;
                LogManager.logDebugEvent("ProtectionManagerClient", "start: " + details);
                setActive(false);
            }
            finally
            {
                IsStarting = false;
            }
            // Events the core reports from now on are passed on.
            if (IsActive && lastEventId < 0)
                readEvents();
            watch();
            return IsActive;
        }

        /// <summary>Asks the core to stop protecting; true when it no longer protects.</summary>
        public static bool stop()
        {
            try
            {
                setActive(post("stop", new NameValueCollection()).StartsWith("on"));
            }
            catch (WebException ex)
            {
                LogManager.logDebugEvent("ProtectionManagerClient", "stop: " + ex.Message);
                setActive(false);
            }
            return !IsActive;
        }

        /// <summary>Tells the core to report no more detections of this path.</summary>
        public static void addIgnoreDetection(string path)
        {
            try
            {
                post("ignore", new NameValueCollection { { "path", path ?? "" } });
            }
            catch (WebException ex)
            {
                LogManager.logDebugEvent("ProtectionManagerClient", "addIgnoreDetection " + path + ": " + ex.Message);
            }
        }

        /// <summary>Asks the core service to stop when this process leaves.</summary>
        public static void ShutDownService()
        {
            stop();
        }

        /// <summary>Whether the core answers and protects, as it says now.</summary>
        internal static bool queryState()
        {
            try
            {
                setActive(get("state").StartsWith("on"));
            }
            catch (WebException)
            {
                setActive(false);
            }
            return IsActive;
        }

        private static string coreURL()
        {
            string url = Settings.getSettingString(CoreSetting);
            if (url.Length == 0) url = DefaultCore;
            return url.EndsWith("/") ? url : url + "/";
        }

        private static WebClientEx createClient()
        {
            return new WebClientEx { Timeout = TimeoutMS, Proxy = null };
        }

        private static string get(string path)
        {
            using (WebClientEx client = createClient())
                return client.DownloadString(coreURL() + path).Trim();
        }

        private static string post(string path, NameValueCollection values)
        {
            using (WebClientEx client = createClient())
                return Encoding.UTF8.GetString(client.UploadValues(coreURL() + path, values)).Trim();
        }

        // One thread follows the core from the first start on: its state and the events it reports.
        private static void watch()
        {
            lock (typeof(ProtectionManagerClient))
            {
                if (watcher != null)
                    return;
                watcher = new Thread(delegate ()
                {
                    while (true)
                    {
                        Thread.Sleep(WatchIntervalMS);
                        readEvents();
                    }
                }) { IsBackground = true, Name = "ProtectionManagerClient" };
                watcher.Start();
            }
        }

        /// <summary>
        /// Reads the core's state and the events it reported since the last read. The reply's first
        /// line is "state lastId", each further line "id|kind|data". The first read after the core
        /// was out of reach only takes the last id, so older events are not raised again.
        /// </summary>
        internal static void readEvents()
        {
            string[] lines;
            try
            {
                lines = get("events?after=" + lastEventId).Split('\n');
            }
            catch (WebException)
            {
                lastEventId = -1;
                setActive(false);
                return;
            }
            string[] header = lines[0].Trim().Split(' ');
            setActive(header[0] == "on");
            for (int i = 1; i < lines.Length; i++)
            {
                string[] fields = lines[i].Trim().Split(new[] { '|' }, 3);
                ProtectionEvents kind;
                if (fields.Length == 3 && Enum.TryParse(fields[1], out kind))
                    raise(kind, fields[2], true);
            }
            long last;
            if (header.Length > 1 && long.TryParse(header[1], out last))
                lastEventId = last;
        }

        private static void setActive(bool active)
        {
            if (IsActive == active)
                return;
            IsActive = active;
            ProcessManager.watch(active);
            raise(ProtectionEvents.ProtectionStateChanged, active, false);
        }

        private static void raise(ProtectionEvents protectionEvent, object data, bool notify)
        {
            if (protectionEvent == ProtectionEvents.Detection && data != null)
                ProtectionManager.addScanDetectionNotification(data.ToString());
            ProtectionEventHandler handler = ProtectionEvent;
            if (handler != null)
                handler(protectionEvent, data, notify);
        }
    }

    /// <summary>The protection core as the program sees it: whether it runs, its start errors.</summary>
    public static class ProtectionManager
    {
        public enum ErrorsStart
        {
            Success,
            LicenseRequired,
            CoreNotRunning,
            Failed
        }

        public enum ProtectType
        {
            Core
        }

        /// <summary>Whether the core guards the program's own processes: while it protects.</summary>
        public static bool CompanyAllowsMe { get { return ProtectionManagerClient.IsActive; } }

        /// <summary>Whether the core answers and protects.</summary>
        public static bool IsCoreRunning()
        {
            return ProtectionManagerClient.queryState();
        }

        public static void ShutDown(ProtectType protectType)
        {
            ProtectionManagerClient.stop();
        }

        /// <summary>The paths of detections the core reported that are not yet dealt with.</summary>
        private static readonly List<string> detectionNotifications = new List<string>();

        internal static void addScanDetectionNotification(string path)
        {
            lock (detectionNotifications)
                detectionNotifications.Add(path);
        }

        /// <summary>Forgets a detection the core reported, once its file is dealt with.</summary>
        public static void removeFromScanDetectionNotifications(string path)
        {
            lock (detectionNotifications)
                detectionNotifications.RemoveAll(p => string.Equals(p, path, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Lifts the core's guard over the program's own processes, so they can end; permanently also stops protecting.</summary>
        public static void UnProtectMe(bool permanently)
        {
            if (permanently)
                ProtectionManagerClient.stop();
        }
    }
}
