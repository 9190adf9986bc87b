using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlraVia.Features;
using AlraVia.GUI;
using AlraVia.Managers;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

namespace AlraVia
{
    /// <summary>
    /// The main window's construction, its feature screens shown in panelFeature, the tray
    /// icon's commands and the handlers its designer wires under other names.
    /// </summary>
    internal partial class frmMain
    {
        /// <summary>The screens (features) the window shows, and the pages within them.</summary>
        internal enum Features
        {
            Home,
            Scan,
            ScanResults,
            ScanResults_Unhandled,
            Scan_Post,
            Browsers,
            Settings,
            Settings_Protection,
            Settings_Schedules,
            Settings_Connections,
            Stats,
            Subscription,
            Subscription_Buy,
            Subscription_Activate,
            UI
        }

        internal delegate DialogResult DelegateShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool blackedOut, int width);
        internal delegate DialogResult DelegateShowDialog(Form f, bool bringToFront);

        /// <summary>How often the window looks for a command a second start handed over (ms).</summary>
        private const int InstanceCommandInterval = 500;

        private readonly Timer instanceCommandTimer;
        private readonly Features initialFeature;
        private readonly object initialFeatureArgs;
        private readonly bool initialForceLoad;

        internal bool OOBESkippedTrial { get; private set; }

        /// <summary>The feature shown, and the argument it was opened with.</summary>
        internal Features LoadedFeature { get; private set; }
        internal object LoadedFeatureArgs { get; private set; }

        /// <summary>A disabled window is left as it is by LoadFeatureEx.</summary>
        internal bool IsDisabled { get { return !Enabled; } }

        /// <summary>The licence details painted in the header.</summary>
        internal string HeaderDetailsText { get; set; } = "";

        internal frmMain(Features feature, object featureArgs, bool forceLoad, bool oobeSkippedTrial)
        {
            InitializeComponent();
            OOBESkippedTrial = oobeSkippedTrial;
            initialFeature = feature;
            initialFeatureArgs = featureArgs;
            initialForceLoad = forceLoad;
            LoadedFeature = (Features)(-1);

            toolTip = new ToolTip(components);
            TopNavHome = AddTopNav(panelTopNavHome, navHome_Click);
            TopNavScan = AddTopNav(panelTopNavScan, navScan_Click);
            TopNavBrowsers = AddTopNav(panelTopNavBrowsers, navBrowsers_Click);
            TopNavSettings = AddTopNav(panelTopNavSettings, navSettings_Click);
            TopNavStats = AddTopNav(panelTopNavStats, navStats_Click);

            panelOverlay = new GUI.BaseControls.PictureBox { Visible = false };
            Controls.Add(panelOverlay);

            instanceCommandTimer = new Timer(components) { Interval = InstanceCommandInterval };
            instanceCommandTimer.Tick += instanceCommandTimer_Tick;
        }

        private TopNavItem AddTopNav(Control host, EventHandler click)
        {
            TopNavItem item = new TopNavItem();
            item.Click += click;
            item.MouseDown += Frame2_MouseDown;
            host.Controls.Add(item);
            return item;
        }

        #region Feature loading

        /// <summary>
        /// Shows the feature in panelFeature. The one shown is kept unless forceLoad or a new
        /// argument asks for it again (SHOW passes the one it was opened with). A feature whose
        /// screen is not in the program leaves the window as it is.
        /// </summary>
        internal void LoadFeature(Features feature, object featureArgs, bool forceLoad)
        {
            try
            {
                if (!forceLoad && feature == LoadedFeature && (featureArgs == null || featureArgs == LoadedFeatureArgs) && panelFeature.Controls.Count > 0)
                    return;
                Control screen = CreateScreen(feature, featureArgs);
                if (screen == null)
                    return;
                foreach (Control old in panelFeature.Controls)
                    old.Dispose();
                panelFeature.Controls.Clear();
                screen.Dock = DockStyle.Fill;
                panelFeature.Controls.Add(screen);
                LoadedFeature = feature;
                LoadedFeatureArgs = featureArgs;
                TopNavHome.IsActive = feature == Features.Home;
                TopNavScan.IsActive = feature == Features.Scan || feature == Features.ScanResults || feature == Features.ScanResults_Unhandled;
                TopNavBrowsers.IsActive = feature == Features.Browsers;
                TopNavSettings.IsActive = feature.ToString().StartsWith("Settings");
                TopNavStats.IsActive = feature == Features.Stats;
                TryResetTopNavText();
            }
            catch (Exception ex)
            {
                LogManager.logError(Program.moduleName, "frmMain", "LoadFeature", feature.ToString(), ex);
            }
        }

        /// <summary>The screen of a feature; null for one whose screen the program does not hold.</summary>
        private Control CreateScreen(Features feature, object featureArgs)
        {
            switch (feature)
            {
                case Features.Home:
                    return new ctlFeature_Home();
                case Features.Scan: return new ctlFeature_Scan(featureArgs);
                case Features.ScanResults: return new ctlFeature_Scan_Results(featureArgs as ScanManager.ScanResults, false);
                case Features.ScanResults_Unhandled: return new ctlFeature_Scan_Results(null, true);
                case Features.Scan_Post: return new ctlFeature_Scan_Post(featureArgs as ScanManager.ScanResults);
                case Features.Browsers:
                    return new ctlFeature_Browsers();
                case Features.Settings: case Features.Settings_Protection: case Features.Settings_Schedules: case Features.Settings_Connections: return new ctlFeature_Settings(feature);
                case Features.Stats: return new ctlFeature_Stats();
                case Features.Subscription: case Features.Subscription_Buy: case Features.Subscription_Activate: return new ctlFeature_Subscription(feature);
                default:
                    return null;
            }
        }

        internal static void LoadFeature(Features feature, object featureArgs)
        {
            Program.LoadFeature(feature, featureArgs);
        }

        internal static void LoadScreen(Features feature, object featureArgs)
        {
            Program.LoadFeature(feature, featureArgs);
        }

        internal void OpenFeature(Features feature, object featureArgs, bool forceLoad)
        {
            Program.LoadFeature(feature, featureArgs, forceLoad);
        }

        /// <summary>The subscription pages open over whatever is shown, so they are always loaded anew.</summary>
        internal void OpenSubscriptionFeature(Features feature, object featureArgs)
        {
            Program.LoadFeature(feature, featureArgs, true);
        }

        /// <summary>Makes the window visible when asked and brings it to the front when asked.</summary>
        internal void Refresh(bool forceVisible, bool forceFront)
        {
            if (forceFront || (forceVisible && !Visible))
                ShowForm(forceFront, Visible);
            else
                RefreshCurrentView();
        }

        internal void RefreshCurrentView()
        {
            UpdateHeaderText();
            foreach (Control screen in panelFeature.Controls)
                screen.Refresh();
        }

        /// <summary>Brings the header, the tray icon and the shown feature up to the current state.</summary>
        internal void RefreshStatus()
        {
            UpdateNotifyIconState();
            RefreshCurrentView();
        }

        internal static void UpdateProgress()
        {
            if (Program.ofrmMain != null && !Program.ofrmMain.IsDisposed)
                Program.ofrmMain.TryResetTopNavText();
        }

        internal void SetTopThreatsPercent(int percent)
        {
            toolTip.SetToolTip(TopNavScanning, percent + "%");
        }

        private void ShowScanStarted()
        {
            setActiveMalwareScanNav();
            setScanningAnimation();
        }

        private void ShowScanCompleted()
        {
            setInactiveMalwareScanNav();
            clearScanningAnimation();
        }

        #endregion

        #region Window and tray

        private void frmMain_Load(object sender, EventArgs e)
        {
            // Once per window: under Mono a handle rebuilt by ShowInTaskbar raises Load again.
            Load -= frmMain_Load;
            ApplyTranslations();
            UpdateNotifyIconState();
            LoadFeature(initialFeature, initialFeatureArgs, initialForceLoad);
            if (LoadedFeature != initialFeature)
                LoadFeature(Features.Home, null, true);
            UpdateHeaderText();
        }

        private void frmMain_Shown(object sender, EventArgs e)
        {
            foreach (string notice in Program.TakeNotices())
                ShowBalloonTooltip(Program.PRODUCT_NAME, notice, ToolTipIcon.Info, 5000);
            instanceCommandTimer.Start();
        }

        /// <summary>Acts on a command that a second start of the program handed over.</summary>
        private void instanceCommandTimer_Tick(object sender, EventArgs e)
        {
            string command = Program.takeExplorerLock();
            if (command.Length > 0)
                Program.RunInstanceCommand(command);
        }

        internal void ShowBalloonTooltip(string title, string text, ToolTipIcon icon, int milliseconds)
        {
            HandleNotification(milliseconds, title, text, icon);
        }

        internal void OpenMainUI(bool activateWindow, bool keepLocation)
        {
            ShowForm(activateWindow, keepLocation);
        }

        internal void OpenMainUI(Features feature, object featureArgs)
        {
            ShowForm(true, true);
            Program.LoadFeature(feature, featureArgs, true);
        }

        internal bool IsMainUIReadyToDisplay()
        {
            return !IsDisposed && IsHandleCreated;
        }

        internal void EnableMenuStripItem(ToolStripItem item, bool enabled)
        {
            item.Enabled = enabled;
        }

        private void UpdateNotifyMenuState()
        {
            notifyContextMenuMain_Opening(this, new CancelEventArgs());
        }

        private void ExitApplicationWorker(object state)
        {
            Program.CloseApplication(true);
        }

        /// <summary>How long the program has run, as hours:minutes:seconds.</summary>
        internal string ExecutionTime()
        {
            TimeSpan running = DateTime.Now - Program.StartTime;
            return ((int)running.TotalHours).ToString("00") + running.ToString("\\:mm\\:ss");
        }

        /// <summary>Takes the tray icon away before the process ends, so none is left behind.</summary>
        internal void DisconnectGrid()
        {
            if (InvokeRequired)
                Invoke(new MethodInvoker(HideToolbarIcon));
            else
                HideToolbarIcon();
        }

        /// <summary>Notes a status message of the window's work in the program's log.</summary>
        internal void logMessage(string message)
        {
            LogManager.logDebugEvent(Program.moduleName, message);
        }

        /// <summary>What the window leaves once closed for an update: its tray icon.</summary>
        internal void cleanupAfterClose()
        {
            DisconnectGrid();
        }

        // The update status is part of what the window shows.
        internal void updateDashboard() { RefreshCurrentView(); }
        internal void updateToday() { RefreshCurrentView(); }
        internal void refreshUpdateStatus() { RefreshCurrentView(); }

        private void menuNotifyAbout_Click(object sender, EventArgs e)
        {
            Program.Pop(this, Program.PRODUCT_NAME + " " + Program.CurrentVersion, LanguageManager.GetString("frmMainMenuNotifyAbout", "About AlraVia"), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Asterisk, false);
        }

        private void menuNotifySupport_Click(object sender, EventArgs e)
        {
            ProcessesUtils.executeProcessWebBrowser(Program.SUPPORT_PAGE_URL, true, true);
        }

        private void TopNavScanning_Click(object sender, EventArgs e)
        {
            OpenFeature(Features.Scan, null, false);
        }

        private void panelTopRight_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                using (Pen p1 = new Pen(ColorTable.ColorWindowFrameHeaderDefaultSeparator, 1))
                {
                    e.Graphics.DrawLine(p1, 0, 0, panelTopRight.Width, 0);
                }
            }
            catch { }
        }

        // Designer names of handlers the code holds under other names.
        private void Frame2_MouseDown(object sender, MouseEventArgs e) { frmMain_MouseDown(sender, e); }
        private void HeaderDetails_Paint(object sender, PaintEventArgs e) { OnPaint_HeaderContent(sender, e); }
        private void LinkClickHandler(object sender, LinkLabelLinkClickedEventArgs e) { lnkBuy_Click(sender, e); }
        private void lnkHeaderActivate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) { lnk_activate_Click(sender, e); }
        private void contextMenuNotify_Opening(object sender, CancelEventArgs e) { notifyContextMenuMain_Opening(sender, e); }

        #endregion
    }
}
