using System;
using System.Windows.Forms;
using AlraVia.Managers;
using Reason.garraRen;
using Reason.rsEngine;

namespace AlraVia
{
    /// <summary>
    /// What the feature screens (Home, Scan, Scan_Post, Scan_Results) ask of the program: the
    /// scan state they share, and the program's calls under the names they use.
    /// </summary>
    internal static partial class Program
    {
        /// <summary>Whether the running scan was started by the schedule.</summary>
        internal static bool ScheduledScanRunning { get; set; }

        internal static bool ScanInProgress { get; private set; }
        internal static bool ScanPaused { get; private set; }
        internal static bool ScanStopRequested { get; private set; }
        internal static bool Quarantining { get; private set; }
        internal static bool bIsSafemode;

        /// <summary>A scan under way: the window's SCAN tab and the program's listeners hear of its start.</summary>
        internal static void SetScanInProgress(bool inProgress)
        {
            ScanInProgress = inProgress;
            if (!inProgress)
                return;
            RaiseScanStarted(CurrentScanType);
            if (ofrmMain != null && !ofrmMain.IsDisposed)
                ofrmMain.ScanningStarted();
        }

        internal static void setScanPaused(bool paused) { ScanPaused = paused; }
        internal static void SetScanStopRequested(bool requested) { ScanStopRequested = requested; }
        internal static void setQuarantining(bool quarantining) { Quarantining = quarantining; }

        /// <summary>File scans and cleanup wait while objects are quarantined.</summary>
        internal static void stopScanFM(bool stop) { FileScanManager.pauseBulkScan = stop && ScanManager.IsScanning; }
        internal static void stopCleanupManager(bool stop) { Quarantining = stop; }

        /// <summary>
        /// The seconds the scan took. A completed scan's end is kept as the last scan of its type
        /// (Home's last quick/full scan), and a scheduled one's also as the scheduled scan's time.
        /// </summary>
        internal static int CalculateScanTime(ref ScanManager.ScanResults results)
        {
            if (results == null)
                return 0;
            DateTime end = results.ScanEndDate == DateTime.MinValue ? DateTime.Now : results.ScanEndDate;
            if (!results.ScanCanceled)
            {
                Settings.setSetting(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14942) + results.ScanType.ToString(), end);
                if (ScheduledScanRunning)
                    AutomationManager.SetRegistryValue(AutomationManager.ScheduledScanName, string.Join(",", end.Year, end.Month, end.Day, end.Hour, end.Minute));
            }
            return (int)Math.Max(0, (end - results.ScanDate).TotalSeconds);
        }

        internal static string GetParameter(string name)
        {
            string value = Settings.getSettingString(name);
            return value.Length > 0 ? value : "0";
        }

        internal static void SetParameter(string name, string value) { Settings.setSetting(name, value); }

        internal static SubscriptionManager.SubscriptionStatuses GetSubscriptionStatus() { return SubscriptionManager.getSubscriptionStatus(); }

        /// <summary>A page of the product's site, with this installation's details.</summary>
        internal static string GetMyWeb(string page, string source) { return getReportUrl(page, source); }
        internal static string GetWebsiteUrl(string page, string source) { return GetMyWeb(page, source); }

        /// <summary>Whether a modal form of the program is open over the screens.</summary>
        internal static bool WarredInFeatures(Control screen) { return IsMessageShow(); }

        // The main window's prompts after a removal.
        internal static void SetSafeModeBtnToPress() { SafeModeRebootRequired = true; }
        internal static void SetDisinfectBtnToPress() { RefreshStatus(true); }
        internal static void SetRequestRestart() { RebootRequired = true; }

        internal static void SendCrashReport(string className, string text, string method, string type, Exception ex) { LogManager.logError(moduleName, className, method, text + " " + type, ex); }

        // The screens' names for the feature loader, the message box and the running-scan flag.
        internal static void OK8jZSVd5J(frmMain.Features feature, object argument) { LoadFeature(feature, argument); }
        internal static void ShowFeature(frmMain.Features feature, object argument) { LoadFeature(feature, argument); }
        internal static void ActivateFeature(frmMain.Features feature, object argument) { LoadFeature(feature, argument); }
        internal static bool Jlf7HQbV2V() { return ScanRunning; }
        internal static DialogResult MessageBoxShow(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool risk) { return Pop(owner, text, caption, buttons, defaultButton, icon, risk); }
        internal static DialogResult ShowMessage(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool risk) { return Pop(owner, text, caption, buttons, defaultButton, icon, risk); }
        internal static DialogResult ShowMessagebox(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool risk, int width = 0) { return Pop(owner, text, caption, buttons, defaultButton, icon, risk, width); }
        internal static DialogResult dJEjmoGdjp(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool risk) { return Pop(owner, text, caption, buttons, defaultButton, icon, risk); }
    }
}
