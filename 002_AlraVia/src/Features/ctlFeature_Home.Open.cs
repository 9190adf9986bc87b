using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using AlraVia.GUI;
using AlraVia.Managers;
using Microsoft.Win32;
using Reason.garraRen;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

namespace AlraVia.Features
{
    /// <summary>
    /// Home, the first screen: its constructor and Load, the handlers its designer wires under
    /// other names than the code's, and the members its pieces call that none of them holds.
    /// </summary>
    internal partial class ctlFeature_Home : UserControl
    {
        private ToolTip toolTip;
        private bool IsLoadingAlerts;

        /// <summary>Whether protection runs; the scanning row reads it and clears it on a change.</summary>
        private bool IsProtecting;

        internal ctlFeature_Home()
        {
            InitializeComponent();
            toolTip = new ToolTip();
        }

        private void ctlFeature_Home_Load(object sender, EventArgs e)
        {
            InitializeView();
            UpdateAlerts();
            Program.ScanProgressEvent += Program_ScanProgressEvent;
            Program.ScanCompletedEvent += Program_ScanCompletedEvent;
        }

        private int shownScanProgress = -1;

        /// <summary>The scanning row follows a running scan's percent.</summary>
        private void Program_ScanProgressEvent(int progress)
        {
            if (progress == shownScanProgress || IsDisposed || !IsHandleCreated)
                return;
            shownScanProgress = progress;
            BeginInvoke(new MethodInvoker(UpdateScanState));
        }

        private void Program_ScanCompletedEvent()
        {
            if (!IsDisposed && IsHandleCreated)
                BeginInvoke(new MethodInvoker(RefreshStatus));
        }

        public override void Refresh()
        {
            RefreshStatus();
            base.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            Program.ScanProgressEvent -= Program_ScanProgressEvent;
            Program.ScanCompletedEvent -= Program_ScanCompletedEvent;
            if (disposing && toolTip != null)
                toolTip.Dispose();
            base.Dispose(disposing);
        }

        // Designer names of handlers the code holds under other names.
        private void ScanButton_Clicked(object sender, EventArgs e) { ScanButton_Click(sender, e); }
        private void cmdUnhandledDetections_Click(object sender, EventArgs e) { btnScanResults_Click(sender, e); }
        private void pictScanning_Paint(object sender, PaintEventArgs e) { scanningProgressBar1_Paint(sender, e); }

        /// <summary>The scanning row's 262x6 bar; the code names it scanningProgressBar1.</summary>
        private Control scanningProgressBar1 { get { return pictScanning; } }

        private void panelAlert1_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(ColorTable.ColorSeparatorLightDefault, 1f))
                e.Graphics.DrawLine(pen, 0, panelAlert1.Height - 1, panelAlert1.Width, panelAlert1.Height - 1);
        }

        #region The status the screen shows

        /// <summary>The licence line, the protection and scanning rows and the last scans.</summary>
        private void UpdateStatus()
        {
            UpdateSidebarElements();
            UpdateProtectionState();
            UpdateScanState();
            UpdateDetectionsState();
        }

        private void UpdateAlerts() { UpdateAlertState(); }

        // The four parts of the status under the names Home.AlertTypes' worker gives them.
        private void UpdateProtectionState() { updateProtectionStatus(); }
        private void UpdateAlertState() { AlertLoader(); }

        private void UpdateScanState()
        {
            IsProtecting = ProtectionManagerClient.IsActive;
            UpdateUI();
        }

        private void ApplyTheme()
        {
            BackColor = Color.White;
            panelFooter.BackColor = Color.White;
            cmdUnhandledDetections.setButtonCancel();
        }

        private void UpdateLayout()
        {
            PerformLayout();
        }

        private void RefreshView() { RefreshStatus(); }

        private static bool SystemIsScanning() { return ScanManager.IsScanning; }
        private static bool IsScanRunning() { return ScanManager.IsScanning; }
        private static ScanManager.ScanTypes GetScanType() { return Program.CurrentScanType; }
        private static int GetScanProgress() { return Program.ScanProgress; }
        private int intLastScanProgress { get { return ScanManager.IsScanning ? Program.ScanProgress : 0; } }

        /// <summary>The type of the running scan when the schedule started it.</summary>
        private static ScanManager.ScanTypes ScheduledScanType { get { return ScheduledScanInEffect ? Program.CurrentScanType : ScanManager.ScanTypes.Quick; } }
        private static bool ScheduledScanInEffect { get { return ScanManager.IsScanning && Program.ScheduledScanRunning; } }

        private static bool IsEnterprise { get { return ConfigurationManager.LicenseMode == ConfigurationManager.LicenseModes.Premium; } }
        private static bool IsPowerUnlimited { get { return SubscriptionManager.getSubscriptionStatus() == SubscriptionManager.SubscriptionStatuses.Active; } }

        /// <summary>A running trial or an active subscription.</summary>
        private static bool IsLicensed()
        {
            SubscriptionManager.SubscriptionStatuses status = SubscriptionManager.getSubscriptionStatus();
            return status == SubscriptionManager.SubscriptionStatuses.Active || status == SubscriptionManager.SubscriptionStatuses.Trial;
        }

        private static string Localization_Bullet { get { return LanguageManager.GetString("Localization_Bullet", "\u2022 "); } }

        private static readonly Image imageProtectOn = Properties.Resources.protect_on;
        private static readonly Image imageProtectOnScan = Properties.Resources.protect_on_scan;
        private static readonly Image imageProtectOff = Properties.Resources.protect_off;
        private static Image Image_ProtectOn { get { return imageProtectOn; } }
        private static Image Image_ProtectOnScan { get { return imageProtectOnScan; } }
        private static Image Image_ProtectOff { get { return imageProtectOff; } }
        private static Image GetProtectionStatusImage() { return ProtectionManagerClient.IsActive ? Image_ProtectOn : Image_ProtectOff; }
        private static Image GetImage(AlraVia.GUI.BaseControls.PictureBox picture) { return picture.ImageAsset; }
        private static void SetImage(AlraVia.GUI.BaseControls.PictureBox picture, Image image) { picture.ImageAsset = image; }

        private static frmMain MainForm { get { return Program.MainForm; } }

        private static void LaunchProgram(string path, bool newWindow, bool activate)
        {
            ProcessesUtils.executeProcessWebBrowser(path, newWindow, activate);
        }

        #endregion

        #region Protection alerts

        /// <summary>A svchost process running from outside the system folder.</summary>
        private static bool protectionalert_svchostdetected()
        {
            string system = Environment.GetFolderPath(Environment.SpecialFolder.System);
            foreach (Process process in Process.GetProcessesByName("svchost"))
            {
                try
                {
                    if (system.Length > 0 && !process.MainModule.FileName.StartsWith(system, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
                catch { }
            }
            return false;
        }

        /// <summary>The first start did not finish: no install date was recorded.</summary>
        private static bool protectionalert_installationIncomplete()
        {
            return SubscriptionManager.getInstallDate() == DateTime.MinValue;
        }

        private static bool protectionalert_antivirusRealtimeEnabled(bool checkCore)
        {
            return ProtectionManagerClient.IsActive && (!checkCore || ProtectionManager.IsCoreRunning());
        }

        private static bool isDismissed(bool dismiss)
        {
            if (dismiss)
                Settings.setSetting("HOME_SVCHOST_ALERT_DISMISSED", true);
            return Settings.getSettingBool("HOME_SVCHOST_ALERT_DISMISSED");
        }

        #endregion

        #region Names Home.cs and Home.AlertTypes call the proxies by

        private static void SetLinkTarget(object control, object target) { SetTag(control, target); }
        private static void SetToolTip(object toolTip, object control, object text) { SetToolTipText(toolTip, control, text); }
        private static object ComposeText(object first, object second, object third) { return Concat3(first, second, third); }
        private static void Sleep(int milliseconds) { SleepFor(milliseconds); }
        private static void RefreshPicture(object control) { InvalidateControl(control); }

        #endregion

        #region Helpers the pieces call under other classes' names

        private static class StringTable
        {
            internal static string Get(int id) { return Reason.rsEngine.StringLookup.Strings.Get(id); }
        }

        private static class clsCloudUTL
        {
            internal static int getUnhandledDetectionsCount() { return ScanManager.ScanResultsCache.getUnhandledDetectionsCount(); }
        }

        private static class Utilities
        {
            internal static string GetProgramDirectory() { return Path.GetDirectoryName(Application.ExecutablePath); }
        }

        /// <summary>The texts of the scanning row, looked up by key.</summary>
        private sealed class LocalizationManager
        {
            private static readonly LocalizationManager instance = new LocalizationManager();
            internal static LocalizationManager getInstance() { return instance; }
            internal string GetString(string key) { return LanguageManager.screenText(key); }
        }

        private static class RegistrationManager
        {
            internal const string SettingAlert05 = "SettingAlert05";
            internal static string SettingsGetLocalizedString(string key) { return LanguageManager.GetString(key, key); }
        }

        /// <summary>The protection row's and the alerts' texts and bullets.</summary>
        private static class Resources
        {
            internal static string Get(string key) { return LanguageManager.screenText(key); }

            /// <summary>
            /// The callers use two forms: a key and the value for the {0} of its text (the alerts'
            /// day counts), or a section and a key within it (the protection row).
            /// </summary>
            internal static string Get(string first, string second)
            {
                string text = Get(first);
                return text.Contains("{0}") ? text.Replace("{0}", second) : Get(first + "." + second);
            }
            internal static Image GetImage(string name) { return Properties.Resources.ResourceManager.GetObject(name) as Image; }
        }

        private static class Locales
        {
            internal static string getString(string text, string placeholder, string value) { return text.Replace(placeholder, value); }
        }

        private static class CMN
        {
            internal static bool IsNull(Control control) { return control == null || control.IsDisposed; }
            internal static void Fix(Control control, bool visible) { control.Visible = visible; }
        }

        private static class Error
        {
            internal static void Log(string id, string className, string method, string type, Exception ex) { LogManager.logError(id, className, method, type, ex); }
        }

        private static class ExceptionLogger
        {
            internal static void LogException(string stackTrace, string className, string details) { LogManager.logError(Program.moduleName, className, stackTrace, details, null); }
        }

        /// <summary>What the alerts ask of the subscription, settings and updates.</summary>
        private static class StatusManager
        {
            /// <summary>The essential alerts are the detections protection raised (Program's counter).</summary>
            internal static int getAlertCount(string kind) { return kind == "alerts.essential" ? Program.ThreatCount : Settings.getSettingInt32(kind); }
            internal static SubscriptionManager.SubscriptionStatuses GetSubscriptionStatus() { return SubscriptionManager.getSubscriptionStatus(); }
            internal static bool isActivated() { return SubscriptionManager.getSubscriptionStatus() == SubscriptionManager.SubscriptionStatuses.Active; }
            internal static bool isSubscribed() { return isActivated(); }
        }

        private static class AppTrialManager
        {
            internal static bool isActive() { return SubscriptionManager.getSubscriptionStatus() == SubscriptionManager.SubscriptionStatuses.Trial; }
        }

        private static class SettingsManager
        {
            internal static string getSetting(string name) { return Settings.getSettingString(name); }
        }

        private static class API
        {
            internal static int GetSubscriptionDaysLeft() { return SubscriptionManager.getSubscriptionDaysRemaining(); }
        }

        private static class Computer
        {
            internal static DateTime GetTime() { return DateTime.Now; }
        }

        private static class OSManager
        {
            internal static bool getOperatingSystemIsWindows10OrHigher() { return OSVersion.IsAboveOrEqual(WindowsVersion.Windows10); }
        }

        /// <summary>The system's proxy, from the Internet Settings the browsers share.</summary>
        private static class SystemManager
        {
            internal static string getInternetProxyServer()
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings"))
                {
                    return key == null ? "" : Convert.ToString(key.GetValue("ProxyServer", ""));
                }
            }

            internal static bool endPointIsReachable(string endPoint, bool secure)
            {
                try
                {
                    string[] parts = endPoint.Split(':');
                    using (TcpClient client = new TcpClient())
                    {
                        return client.ConnectAsync(parts[0], parts.Length > 1 ? int.Parse(parts[1]) : (secure ? 443 : 80)).Wait(3000) && client.Connected;
                    }
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>Turning monitoring off is turning real-time protection off.</summary>
        private static class ScanSettings
        {
            internal static void EnableMonitoring(bool enable, bool notify, string source) { ProtectionManagerClient.EnableProtection(enable); }
        }

        private static class ThemeTable
        {
            internal static float DisplayScalingFactor { get { return 1f; } }
        }

        #endregion
    }
}
