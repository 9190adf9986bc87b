using System;
using System.Collections.Generic;

namespace Reason.rsEngine
{
    /// <summary>
    /// The program's client of the protection core, the Windows service that does real-time
    /// protection. The client asks the core to start or stop protecting and passes on the events
    /// the core raises. No core service is installed on this machine, so start reports
    /// CoreNotRunning and protection stays off.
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
                error = ProtectionManager.ErrorsStart.CoreNotRunning;
                details = "The protection core service is not installed.";
                LogManager.logDebugEvent("ProtectionManagerClient", "start: " + details);
                setActive(false);
                return false;
            }
            finally
            {
                IsStarting = false;
            }
        }

        public static bool stop()
        {
            setActive(false);
            return true;
        }

        public static void addIgnoreDetection(string path)
        {
            LogManager.logDebugEvent("ProtectionManagerClient", "addIgnoreDetection without a core: " + path);
        }

        /// <summary>Asks the core service to shut down when this process leaves; there is none here.</summary>
        public static void ShutDownService()
        {
            stop();
        }

        private static void setActive(bool active)
        {
            if (IsActive == active)
                return;
            IsActive = active;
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

        /// <summary>Whether the program's own processes are protected by the core; they are not here.</summary>
        public static bool CompanyAllowsMe { get { return ProtectionManagerClient.IsActive; } }

        public static bool IsCoreRunning()
        {
            return ProtectionManagerClient.IsActive;
        }

        public static void ShutDown(ProtectType protectType)
        {
            ProtectionManagerClient.stop();
        }

        /// <summary>Lifts the core's guard over the program's own processes, so they can end.</summary>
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

        public static void UnProtectMe(bool permanently)
        {
            if (permanently)
                ProtectionManagerClient.stop();
        }
    }
}
