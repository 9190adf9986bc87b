using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AlraVia.Managers;
using Reason.garraRen;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

namespace AlraVia
{
    /// <summary>
    /// The scan state, the status refresh and the detection handling that Program.EventsAndStatus
    /// relies on: mostly joins to the engine's and the program's members that do the work.
    /// </summary>
    static partial class Program
    {
        internal delegate void ScanStartedEventHandler();
        internal delegate void ScanCompletedEventHandler();
        internal delegate void ScanProgressEventHandler(int progress);
        internal delegate void ProtectionUpdateEventHandler();
        internal delegate void LanguageChangeEventHandler();
        internal delegate void StatusUpdatedEventHandler();

        internal static event ScanStartedEventHandler ScanStartedEvent;
        internal static event ScanCompletedEventHandler ScanCompletedEvent;
        internal static event ScanProgressEventHandler ScanProgressEvent;
        internal static event ProtectionUpdateEventHandler ProtectionUpdateEvent;
        internal static event LanguageChangeEventHandler LanguageChangeEvent;
        internal static event StatusUpdatedEventHandler StatusUpdatedEvent;

        #region Scan state

        internal static bool ScanRunning { get; private set; }
        internal static bool ScanFinished { get; private set; }
        internal static ScanManager.ScanTypes CurrentScanType { get; private set; }
        internal static int ScanProgress { get; private set; }

        internal static void SetScanRunning(bool running) { ScanRunning = running; }
        internal static void SetScanFinished(bool finished) { ScanFinished = finished; }
        internal static void SetCurrentScanType(ScanManager.ScanTypes scanType) { CurrentScanType = scanType; }
        internal static void SetScanProgress(int progress) { ScanProgress = progress; }

        /// <summary>Whether a scan runs while the program keeps quiet, so it raises no alerts.</summary>
        internal static bool IsScanSilent() { return ScanRunning && QuiteMode; }

        #endregion

        #region Status

        /// <summary>Brings the main window's status up to date, on its own thread.</summary>
        internal static void RefreshMainForm(object form)
        {
            frmMain window = (frmMain)form;
            if (window == null || window.IsDisposed)
                return;
            if (window.InvokeRequired)
                window.BeginInvoke(new MethodInvoker(window.RefreshStatus));
            else
                window.RefreshStatus();
        }

        internal static void RefreshStatus(bool refresh)
        {
            RefreshMainForm(ofrmMain);
        }

        internal static void RefreshProtectionState() { RaiseProtectionUpdate(); }

        internal static bool IsOnUiThread() { return IsMainThread; }

        internal static bool QueueWorkItem(WaitCallback callback) { return ThreadPool.QueueUserWorkItem(callback); }

        /// <summary>The queued refresh (UpdateStatus): noEvents decides whether its events are raised.</summary>
        internal static void QueueStatusRefresh(bool refresh, bool noEvents)
        {
            RefreshStatusInBackground(noEvents);
        }

        internal static bool IsFormDisposed(Form form) { return form == null || form.IsDisposed; }

        /// <summary>The state of a queued status refresh: with noevents the events stay unraised.</summary>
        internal sealed class StatusRefreshState
        {
            internal bool noevents;

            internal void Run(object state)
            {
                RefreshMainForm(ofrmMain);
                if (!noevents && StatusUpdatedEvent != null)
                    StatusUpdatedEvent();
            }
        }

        internal static SubscriptionManager.SubscriptionStatuses CheckSubscriptionStatus() { return SubscriptionManager.getSubscriptionStatus(); }
        internal static SubscriptionManager.SubscriptionStatuses GetLastSubscriptionStatus() { return LastSubscriptionStatus; }
        internal static void SetLastSubscriptionStatus(SubscriptionManager.SubscriptionStatuses status) { updateSubscriptionStatus(status); }

        #endregion

        #region Detections

        internal static void LogError(string manager, string className, string method, string type, Exception error) { LogManager.logError(manager, className, method, type, error); }

        internal static void AddThreatCount(int amount) { AddToCounter(amount); }

        internal static bool IsSilentMode() { return ConfigurationManager.isSilentMode(); }

        internal static void ShowAlert(AlertManager.AlertTypes alertType, object data) { AlertManager.showAlert(alertType, data); }

        /// <summary>The program closes once its main window is gone.</summary>
        internal static bool IsAppClosing() { return ofrmMain == null || ofrmMain.IsDisposed; }

        /// <summary>While a message box is open, no alert is laid over it.</summary>
        internal static bool IsAlertBlocked() { return IsMessageShow(); }

        internal static bool IsUncheckyAlertEnabled() { return ConfigurationManager.EnableSilentUnchecky; }

        /// <summary>Notes when an infection was last reported (read by the uninstall offer).</summary>
        internal static void RecordDetection(string path) { Settings.setSetting(MainSettings.LAST_REPORTED_INFECTIONS, DateTime.Now.Ticks); }

        internal static bool IsExcluded(string path, bool file)
        {
            return Exclusions.isExcluded(new Exclusions.Exclusion(file ? ScanManager.ScanDetectionObject.ObjectTypes.File : ScanManager.ScanDetectionObject.ObjectTypes.Folder, path));
        }

        /// <summary>A file whose signer is on the whitelist.</summary>
        internal static bool IsTrusted(string path, bool file)
        {
            string signer = FileSystemUtils.getSignerName(path);
            return signer.Length > 0 && GlobalLists.existsItem(GlobalLists.WhiteList, signer);
        }

        /// <summary>A path, or the SHA1 of the file there, on the list.</summary>
        internal static bool IsInList(string path, List<string> list, bool file)
        {
            if (list == null)
                return false;
            if (list.Exists(item => string.Equals(item, path, StringComparison.OrdinalIgnoreCase)))
                return true;
            return file && File.Exists(path) && list.Contains(FileSystemUtils.fileSHA1(path).ToLower());
        }

        /// <summary>An excluded or trusted detection: the core is told to let it be.</summary>
        internal static void HandleDetectionSilently(string path) { ProtectionManagerClient.addIgnoreDetection(path); }

        internal static string JoinText(string first, string second) { return string.Concat(first, second); }

        internal static bool IsProcessSuspended(int pid) { return ProcessesUtils.isProcessSuspended(pid); }
        internal static bool SuspendProcess(int pid) { return ProcessesUtils.suspendProcess(pid); }
        internal static bool KillProcess(int pid) { return ProcessesUtils.killProcess(pid, true, false); }

        internal static bool RemoveFileFromDisk(object path) { return FileSystemUtils.fileDelete((string)path, false, false); }

        /// <summary>A removed file leaves the lists of files waiting for the core's verdict.</summary>
        internal static void ClearFileReferences(object path) { ProtectionManager.removeFromScanDetectionNotifications((string)path); }

        internal static void AddEventLogEntry(EventLogManager.EventLog eventLog, bool async) { EventLogManager.sendEventLog(eventLog, async); }

        internal static object GetFileName(object path) { return Path.GetFileName((string)path); }

        internal static object GetUserName() { return Environment.UserName; }

        internal static int ParseInt(int defaultValue, string text)
        {
            int value;
            return int.TryParse(text, out value) ? value : defaultValue;
        }

        internal static string ReadSetting(string name) { return Settings.getSettingString(name); }

        internal static void WriteSetting(string name, object value) { Settings.setSetting(name, value); }

        #endregion
    }
}
