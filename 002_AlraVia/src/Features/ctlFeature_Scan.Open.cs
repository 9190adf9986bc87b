using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlraVia.GUI;
using AlraVia.GUI.BaseControls;
using AlraVia.Managers;
using Reason.garraRen;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

namespace AlraVia.Features
{
    /// <summary>
    /// The Scan screen: its constructor and Load, the handlers its designer wires under other
    /// names than the code's, and the members its pieces call that none of them holds. It opens
    /// on the Quick/Full/Custom cards, or starts the scan its argument names: a scan type, the
    /// scheduled-scan parameter (a quick scan), or a path or list of paths (a custom scan).
    /// </summary>
    internal partial class ctlFeature_Scan : UserControl
    {
        /// <summary>The banners the scan screen rotates through below the progress.</summary>
        internal enum Banners { None, BuySaveTimelimit, BuyProtection, BuySchedule, BuyScan, SupportTFN, FirstScan }

        private delegate void DelegateScanComplete();

        // The progress of the running scan.
        private int currentScanPercent;
        private int currentScanCount;
        private int currentScanMaxCount;
        private List<string> currentCountDetections = new List<string>();
        private long lastScanProgressPercentTime;
        private bool ScanPaused;

        // The scan this screen runs: its type and, for a custom scan, its paths.
        private ScanManager.ScanTypes SelectedScanType = ScanManager.ScanTypes.Quick;
        private List<string> ScanPaths;
        private ScanManager.ScanTypes ScanType { get { return SelectedScanType; } }
        private List<string> Paths { get { return ScanPaths; } }
        private bool ScheduledScan;
        private static readonly bool IsAV = false;

        private Timer timerScanFudge;
        private Timer timerBanners;
        private List<Banners> cycleBanners;
        private Banners currentBanner = Banners.None;

        /// <summary>The scan asked for by the feature's argument; null shows the cards.</summary>
        private readonly object startArgument;

        internal ctlFeature_Scan() : this(null) { }

        internal ctlFeature_Scan(object argument)
        {
            InitializeComponent();
            startArgument = argument;
        }

        private void ctlFeature_Scan_Load(object sender, EventArgs e)
        {
            panelScan.Visible = false;
            cmdScanPause.setButtonCancel();
            cmdScanCancel.setButtonCancel();
            cmdBanner.setButtonCancel();
            cmdUnhandledDetections.setButtonCancel();
            lblScanQuickHeader.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "QuickScanText").ToUpper();
            lblScanQuickHeaderRecommended.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "RecommendedText");
            lblScanFullHeader.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "DeepScanText").ToUpper();
            lblScanCustomHeader.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "CustomScanText").ToUpper();
            lblScanCustomDetails.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "CustomScanDetailsText");
            ScanManager.ScanProgressEvent += ScanManager_ScanProgressEvent;
            ScanManager.ScanCategoryEvent += ScanManager_ScanCategoryEvent;
            ScanManager.ScanErrorEvent += ScanForm_ScanError;
            int unhandled = ScanManager.ScanResultsCache.getUnhandledDetectionsCount();
            cmdUnhandledDetections.Visible = unhandled > 0;
            cmdUnhandledDetections.Text = LanguageManager.GetString("Scan_UnhandledDetections", "UNHANDLED DETECTIONS") + " (" + unhandled + ")";
            if (ScanManager.IsScanning)
            {
                // A scan started earlier runs on; this screen shows its progress.
                panelPreScan.Visible = false;
                panelScan.Visible = true;
                SelectedScanType = Program.CurrentScanType;
                lblScanType.Text = SelectedScanType.ToString().ToUpper();
                cmdScanPause.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, ScanManager.pauseScan ? "ResumeText" : "PauseText");
                cmdScanCancel.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "CancelText");
                beginBanner();
                return;
            }
            if (startArgument is ScanManager.ScanTypes)
            {
                Scan_Start((ScanManager.ScanTypes)startArgument, null);
            }
            else if (startArgument is string && (string)startArgument == Program.SCHEDULED_SCAN_PARAMETER)
            {
                ScheduledScan = true;
                Program.ScheduledScanRunning = true;
                Scan_Start(ScanManager.ScanTypes.Quick, null);
            }
            else if (startArgument is string)
            {
                Scan_Start(ScanManager.ScanTypes.Custom, new List<string> { (string)startArgument });
            }
            else if (startArgument is List<string>)
            {
                Scan_Start(ScanManager.ScanTypes.Custom, (List<string>)startArgument);
            }
            if (panelScan.Visible)
                beginBanner();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            ScanManager.ScanProgressEvent -= ScanManager_ScanProgressEvent;
            ScanManager.ScanCategoryEvent -= ScanManager_ScanCategoryEvent;
            ScanManager.ScanErrorEvent -= ScanForm_ScanError;
            if (timerScanFudge != null)
                timerScanFudge.Stop();
            if (timerBanners != null)
                timerBanners.Stop();
            base.OnHandleDestroyed(e);
        }

        #region The cards

        private void cmdScanQuick_Click(object sender, EventArgs e) { Scan_Start(ScanManager.ScanTypes.Quick, null); beginBanner(); }
        private void cmdScanFull_Click(object sender, EventArgs e) { Scan_Start(ScanManager.ScanTypes.Full, null); beginBanner(); }

        /// <summary>A custom scan of the folders picked in the folder browser.</summary>
        private void cmdScanCustom_Click(object sender, EventArgs e)
        {
            List<string> folders = PickFolders();
            if (folders.Count == 0)
                return;
            Scan_Start(ScanManager.ScanTypes.Custom, folders);
            beginBanner();
        }

        /// <summary>The folders ticked in 001's folder browser; none when the dialog is cancelled.</summary>
        private List<string> PickFolders()
        {
            using (Form dialog = new Form())
            {
                FolderBrowser browser = new FolderBrowser { Dock = DockStyle.Fill };
                AlraVia.GUI.BaseControls.Button ok = new AlraVia.GUI.BaseControls.Button { Text = LanguageManager.GetString("Scan_CustomScanStart", "SCAN"), DialogResult = DialogResult.OK, Dock = DockStyle.Right, Width = 100 };
                AlraVia.GUI.BaseControls.Button cancel = new AlraVia.GUI.BaseControls.Button { Text = LanguageManager.GetString("Scan_CustomScanCancel", "Cancel"), DialogResult = DialogResult.Cancel, Dock = DockStyle.Right, Width = 100 };
                cancel.setButtonCancel();
                System.Windows.Forms.Panel buttons = new System.Windows.Forms.Panel { Dock = DockStyle.Bottom, Height = 40, Padding = new Padding(6) };
                buttons.Controls.Add(ok);
                buttons.Controls.Add(cancel);
                dialog.Text = LanguageManager.GetString("Scan_CustomScanTitle", "Choose the folders to scan");
                dialog.ClientSize = new Size(380, 420);
                dialog.Controls.Add(browser);
                dialog.Controls.Add(buttons);
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                browser.load("");
                if (Program.PopForm(dialog, Program.ofrmMain, true, true, false) != DialogResult.OK)
                    return new List<string>();
                return new List<string>(browser.SelectedFolders);
            }
        }

        #endregion

        #region Progress

        // The engine's progress: the file, the counts and the percent, also for Home and the window.
        private void ScanManager_ScanProgressEvent(int percent, string message)
        {
            update_ScanProgress(percent, message);
            UpdateScanProgress(percent);
            ScanManager.ScanResults results = ScanManager.currentScanResults;
            if (results != null && results.DetectionCount != currentCountDetections.Count && !IsDisposed)
            {
                currentCountDetections = results.ScanDetectionObjects.Select(d => d.DetectionObjectPath).ToList();
                string text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "DetectionsFoundText").Replace("[COUNT]", currentCountDetections.Count.ToString());
                BeginInvoke(new MethodInvoker(delegate { lblScanDetections.Text = text; }));
            }
            Program.RaiseScanProgress(percent);
            frmMain.UpdateProgress();
        }

        private void ScanManager_ScanCategoryEvent(ScanManager.ScanCategories category)
        {
            if (IsDisposed || !IsHandleCreated)
                return;
            string text = LanguageManager.GetString("ScanCategory_" + category, category.ToString());
            BeginInvoke(new MethodInvoker(delegate { lblScanCategory.Text = text; }));
        }

        /// <summary>The bar and percent of the running scan, from any thread.</summary>
        private void drawScanProgress()
        {
            if (IsDisposed || !IsHandleCreated)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(drawScanProgress));
                return;
            }
            lblScanStatusPercent.Text = currentScanPercent + "%";
            pictScanProgress.Invalidate();
        }

        /// <summary>Whether the scan was asked to stop.</summary>
        private static bool CheckCancel() { return ScanManager.cancelScan || FileScanManager.cancelBulkScan; }

        private void timerScanFudge_Tick(object sender, EventArgs e) { tmrWatchdog_Tick(sender, e); }

        #endregion

        #region The end of the scan

        private void ScanComplete() { processScanResults(); }
        private void show_ScanEnded() { processScanResults(); }

        /// <summary>The Pause and Cancel buttons go once the scan has stopped.</summary>
        private void StopScanButton()
        {
            if (IsDisposed || !IsHandleCreated)
                return;
            BeginInvoke(new MethodInvoker(delegate
            {
                cmdScanPause.Enabled = false;
                cmdScanCancel.Enabled = false;
            }));
        }

        /// <summary>The program's scan state: started when true, completed when false.</summary>
        private void SetScanning(bool scanning)
        {
            if (scanning)
                Program.RaiseScanStarted(SelectedScanType);
            else
            {
                Program.ScheduledScanRunning = false;
                Program.RaiseScanCompleted();
            }
        }

        /// <summary>The scanning icon on the window's SCAN tab.</summary>
        private static void SetScanIndicator(bool scanning)
        {
            if (Program.ofrmMain == null || Program.ofrmMain.IsDisposed)
                return;
            if (scanning)
                Program.ofrmMain.ScanningStarted();
            else
                Program.ofrmMain.ScanningCompleted();
        }

        private static void RefreshScanState() { Program.RefreshStatus(true); }

        /// <summary>Refreshes the program's status once, the given seconds from now.</summary>
        private void StartRefreshTimer(int seconds)
        {
            Timer timer = new Timer { Interval = seconds * 1000 };
            timer.Tick += delegate
            {
                timer.Stop();
                timer.Dispose();
                Program.RefreshStatus(true);
            };
            timer.Start();
        }

        private static bool IsSilentScan() { return Program.QuiteMode || Program.OOBEModeQuite; }
        private bool IsBackgroundScan() { return ScheduledScan && Program.ofrmMain != null && !Program.ofrmMain.Visible; }

        private static void FinishSilentScan(bool saveResults, bool notify, bool refresh, string source)
        {
            LogManager.logDebugEvent(Program.moduleName, source);
            if (refresh)
                Program.RefreshStatus(true);
        }

        private static void FinishBackgroundScan(bool saveResults, bool refresh, string source) { FinishSilentScan(saveResults, false, refresh, source); }

        /// <summary>The pre-scan footer (its unhandled-detections button) shows or hides.</summary>
        private void ShowMenu(bool visible) { panelPreScanFooter.Visible = visible; }

        private static string GetSystemEndTime() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }

        private static bool IsBrowserDetection(ScanManager.ScanDetectionObject detection) { return detection is ScanManager.ScanDetectionObject.DetectionBrowserObject; }

        /// <summary>The summary of a clean scan when the window was hidden.</summary>
        private static void ShowFullScanResults(object state)
        {
            Program.LoadFeature(frmMain.Features.Scan_Post, ScanManager.currentScanResults);
        }

        private static class Scan
        {
            /// <summary>A scan that ran to its end without a blocking error and found something to show.</summary>
            internal static bool IsScanCompleteAndSafe(ScanManager.ScanResults results)
            {
                return results != null && !results.ScanCanceled && !results.ErrorBlocking && results.HasScanDetections;
            }
        }

        #endregion

        #region Banners

        private void showBanner(Banners banner) { ShowBanner(banner); }

        private static string Translate(string key, string defaultText) { return LanguageManager.GetString(key, defaultText); }
        private static string FormatDate(DateTime date) { return LanguageManager.FormatDate(date); }
        private static string GetHtmlColor(int shade) { return ColorTable.HTMLAccentDefault; }

        private static bool isSubscribedCurrently() { return SubscriptionManager.getSubscriptionStatus() == SubscriptionManager.SubscriptionStatuses.Active; }
        private static int daysSinceInstall() { return SubscriptionManager.getDaysInstalled(); }

        /// <summary>The support banner needs a support number in the language table.</summary>
        private static bool showSupportTFNBanner() { return LanguageManager.GetString("SupportTFN", "").Length > 0; }

        private void ResetBannerPicture() { pictBanner.Image = null; pictBanner.Visible = false; }
        private void ResetBannerHtml() { htmlBanner.Text = ""; cmdBanner.Visible = false; }
        private void HideBannerHtml() { htmlBanner.Visible = false; }

        private void SetBannerPicture() { pictBanner.Image = (Image)Properties.Resources.ResourceManager.GetObject("banner"); pictBanner.Visible = true; htmlBanner.Visible = true; }

        /// <summary>The banner's button opens the download page of the banner shown.</summary>
        private void SetBannerButton(string key, string text)
        {
            cmdBanner.Text = LanguageManager.GetString(key, text);
            cmdBanner.Tag = "Download";
            cmdBanner.Visible = true;
        }

        private void SetSaveTimelimitPicture() { SetBannerPicture(); }
        private void SetProtectionPicture() { SetBannerPicture(); }
        private void SetSchedulePicture() { SetBannerPicture(); }
        private void SetScanPicture() { SetBannerPicture(); }
        private void SetSupportPicture() { SetBannerPicture(); }
        private void SetFirstScanPicture() { SetBannerPicture(); }
        private void SetSaveTimelimitButton() { SetBannerButton("Scan_BannerBuySave", "BUY NOW"); }
        private void SetProtectionButton() { SetBannerButton("Scan_BannerBuyProtection", "GET PROTECTION"); }
        private void SetScheduleButton() { SetBannerButton("Scan_BannerBuySchedule", "BUY NOW"); }
        private void SetScanButton() { SetBannerButton("Scan_BannerBuyScan", "BUY NOW"); }
        private void SetSupportButton() { SetBannerButton("Scan_BannerSupport", "CALL SUPPORT"); }
        private void SetFirstScanButton() { cmdBanner.Tag = ""; cmdBanner.Visible = false; }

        /// <summary>Whether a scan has completed: the first-scan banner shows until one has.</summary>
        private sealed class ScanReport
        {
            internal bool scanComplete;

            internal static ScanReport FromRegistry()
            {
                DateTime date;
                return new ScanReport { scanComplete = ScanManager.ScanResults.getLastScanResultsID(out date).Length > 0 };
            }
        }

        private static class subsInfo
        {
            internal static SubscriptionManager.SubscriptionStatuses ReadCurrentStatus() { return SubscriptionManager.getSubscriptionStatus(); }
        }

        #endregion

        #region The designer's names for the code's handlers

        private void pictScanProgress_Paint(object sender, PaintEventArgs e) { PictScanProgress_Paint(sender, e); }
        private void cmdScanCancel_Click(object sender, EventArgs e) { cmdCancel_Click(sender, e); }
        private void cmdScanPause_Click(object sender, EventArgs e) { cmdPauseResume_Click(sender, e); }
        private void htmlBanner_ImageLoad(object sender, TheArtOfDev.HtmlRenderer.Core.Entities.HtmlImageLoadEventArgs e) { HTMLPanel_ImageLoad(sender, e); }
        private void panelPreScanQuick_Paint(object sender, PaintEventArgs e) { panelSeparator_Paint(sender, e); }
        private void cmdUnhandledDetections_Click(object sender, EventArgs e) { cmdViewUnhandled_Click(sender, e); }

        #endregion

        #region Helpers the pieces call under other classes' names

        private sealed class Strings
        {
            internal static readonly Strings Instance = new Strings();
            internal string Get(int id) { return Reason.rsEngine.StringLookup.Strings.Get(id); }
        }

        private static class Tools
        {
            internal static void OpenExternalPage(string url, bool newWindow, bool activate) { ProcessesUtils.executeProcessWebBrowser(url, newWindow, activate); }
        }

        private static class Msg
        {
            internal static void Show(string manager, string className, string method, string type, Exception ex) { LogManager.logError(manager, className, method, type, ex); }
        }

        private static class ErrorLog
        {
            internal static void Write(string manager, string className, string method, string type, Exception ex) { LogManager.logError(manager, className, method, type, ex); }
        }

        private static class CatchExceptionReporter
        {
            internal static void Report(object source, MethodBase method, Exception ex) { LogManager.logError(Program.moduleName, source.GetType().Name, method.Name, "", ex); }
        }

        private static class MyGlobals
        {
            internal static string CurrentMethod() { return new System.Diagnostics.StackFrame(1).GetMethod().Name; }
            internal static void LogException(string method, string category, string caption, string text, Exception ex) { LogManager.logError(Program.moduleName, "ctlFeature_Scan", method, category + " " + caption + " " + text, ex); }
        }

        private static class Caption
        {
            internal const string Settings_Exception_CategoryNumber = "9506";
            internal const string Settings_ExceptionCaption = "Exception";
            internal const string Settings_GeneralError = "General error";
        }

        #endregion
    }
}
