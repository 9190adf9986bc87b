using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlraVia.Managers;
using Reason.garraRen;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

namespace AlraVia
{
    /// <summary>
    /// The state, names and steps that Main and the Program pieces read: constants of the
    /// program's own choosing, the locked fields behind Program's properties, and the calls that
    /// Main makes under other names, pointed at the members that hold them.
    /// </summary>
    static partial class Program
    {
        #region Names

        internal const string moduleName = "AlraVia";
        internal const string POOL_OVERRIDE_NAME = "Program";
        internal const string PRODUCT_NAME = "AlraVia";

        internal const string LANGUAGE_SECTION_MAIN = "Main";
        internal const string LANGUAGE_KEY_WRONG_OS = "WrongOS";

        /// <summary>Marker of an upgrade or a delayed protection start; see Main.</summary>
        internal const string UPDATE_COMPANY_ID = "UPDATE_COMPANY_ID";
        internal const string START_AFTER_UPGRADE = "StartAfterUpgrade";
        internal const string START_UPGRADE = "StartUpgrade";
        internal const string POST_UNINSTALL_REPORT = "POST_UNINSTALL_REPORT_";
        internal const string BF_SETTING_KEY = "Scan";
        internal const string PATH_PREFIX = "";
        internal const string SUPPORT_PAGE_URL = "https://www.alravia.example/support";

        internal const string URL_PARAM_PARTNER = "&partner=";
        internal const string URL_PARAM_SOURCE = "&source=";
        internal const string URL_PARAM_REFERRER = "&referrer=";

        /// <summary>Commands a second start hands to the running copy (setExplorerLock).</summary>
        internal const string INSTANCE_COMMAND_SHOW = "SHOW";
        internal const string INSTANCE_COMMAND_SCAN = "SCAN:";
        internal const string INSTANCE_COMMAND_SCHEDULED_SCAN = "SCHEDULED_SCAN";

        /// <summary>Entry prefixes and flags of the installer's parameter string.</summary>
        internal const string INSTALL_PARAM_PARTNER = "partner=";
        internal const string INSTALL_PARAM_SOURCE = "source=";
        internal const string INSTALL_PARAM_REFERRER = "referrer=";
        internal const string INSTALL_PARAM_WIN_LIVE_ID = "winliveid=";
        internal const string INSTALL_PARAM_TOKEN = "token=";
        internal const string INSTALL_FLAG_ADVANCED_PROTECTION = "advancedprotection";
        internal const string INSTALL_FLAG_ADVANCED_PROTECTION_ALT = "ap";
        internal const string INSTALL_FLAG_SILENT_MODE = "silent";
        internal const string INSTALL_FLAG_AUTO_REMOVAL_ON = "autoremoval";
        internal const string INSTALL_FLAG_AUTO_REMOVAL_OFF = "noautoremoval";

        internal const string SETTING_INSTALL_PARAMETERS = "INSTALL_PARAMETERS";
        internal const string SETTING_INSTALL_PARTNER_NAME = "INSTALL_PARTNER_NAME";
        internal const string SETTING_INSTALL_SOURCE_FRIENDID = "INSTALL_SOURCE_FRIENDID";
        internal const string SETTING_REFERRER = "REFERRER";
        internal const string SETTING_WIN_LIVE_ID = "WIN_LIVE_ID";
        internal const string SETTING_INSTALL_TOKEN = "INSTALL_TOKEN";
        internal const string SETTING_ADVANCED_PROTECTION = "ADVANCED_PROTECTION";
        internal const string SETTING_SILENT_MODE = "SILENT_MODE";
        internal const string SETTING_AUTO_REMOVAL = "AUTO_REMOVAL";
        internal const string SETTING_ICB_REPORTED = "ICB_REPORTED";
        internal const string SETTING_ICB_INSTALLED = "ICB_INSTALLED";
        internal const string SETTING_LAST_RUN_CONF = "LAST_RUN_CONF";
        internal const string SETTING_FIRST_RUN_DONE = "FIRST_RUN_DONE";
        internal const string SETTING_SCHEDULED_SCAN_ENABLED = "SCHEDULED_SCAN_ENABLED";
        internal const string SETTING_UPDATE_PENDING = "SoftwareUpdatePending";
        internal const string SETTING_AUTO_UPDATE = "AUTO_UPDATE";
        internal const string SETTING_LAST_SCHEDULED_SCAN = "LAST_SCHEDULED_SCAN";
        internal const string SETTING_RUN_POST_SCAN = "RUN_POST_SCAN";
        internal const string SETTING_LAST_START = "LAST_START";
        internal const string SETTING_VALUE_ON = "1";
        internal const string SETTING_VALUE_OFF = "0";

        internal const string SCHEDULED_SCAN_ENABLED_VALUE = "1";
        internal const string SCHEDULED_SCAN_PARAMETER = "ScheduledScan";
        internal const string SCHEDULED_SCAN_STARTED = "ScheduledScanStarted";
        internal const string OOBE_PARAMETER = "OOBE";
        internal const string NOTIFY_SILENT_INSTALL = "NotifySilentInstall";
        internal const string DELAY_RTP_EVENT = "DelayRTP";

        internal const string REG_BF_INSTALL_KEY = "SOFTWARE\\AlraVia";
        internal const string REG_BF_INSTALL_KEY_WOW64 = "SOFTWARE\\Wow6432Node\\AlraVia";
        internal const string REG_ICB_RUN_KEY = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run";
        internal const string REG_ICB_RUN_KEY_WOW64 = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Run";
        internal const string REG_ICB_RUN_VALUE = "AlraViaHelper";
        internal const string ICB_HELPER_FILE = "AlraViaHelper.exe";
        internal const string ICB_HELPER_ARGUMENTS = " /background";
        internal const string REG_APP_FLAGS_KEY = "Software\\Microsoft\\Windows NT\\CurrentVersion\\AppCompatFlags\\Layers";

        internal const string LOG_UNINSTALL_FROM_UI = "UninstallFromUI";
        internal const string LOG_ALREADY_RUNNING = "AlreadyRunning";
        internal const string LOG_FEATURES = "Features";
        internal const string LOG_INSTALL_PARAMETERS = "InstallParameters";
        internal const string LOG_APPLY_OPTIONS = "ApplyOptions";
        internal const string LOG_ICB_INSTALL = "ICBInstall";
        internal const string LOG_FIRST_RUN = "FirstRun";
        internal const string LOG_FIRST_RUN_DEBUG = "First run";
        internal const string LOG_INSTALL = "Install";
        internal const string LOG_LANGUAGE = "Language";
        internal const string LOG_RELOCATED = "Relocated";
        internal const string LOG_SCHEDULED_SCAN = "ScheduledScan";
        internal const string LOG_SCHEDULED_SCAN_DEBUG = "Scheduled scan started";
        internal const string LOG_SCHEDULED_SCAN_ERROR = "ScheduledScanError";
        internal const string LOG_DELAY_RTP = "DelayRTP";
        internal const string LOG_DELAY_RTP_DEBUG = "Real-time protection delayed";

        #endregion

        #region Fields

        private static readonly object _IsWorkingBlockLock = new object();
        private static bool _IsWorkingBlock;
        private static readonly object _SoftwareUpdatingLock = new object();
        private static bool _SoftwareUpdating;
        private static readonly object _LastUpdateStatusLock = new object();
        private static DateTime _LastUpdateStatus;
        private static readonly object _LastSubscriptionStatusLock = new object();
        private static SubscriptionManager.SubscriptionStatuses _LastSubscriptionStatus;
        private static readonly object _LastSubscriptionUpdateLock = new object();
        private static DateTime _LastSubscriptionUpdate;
        private static readonly object _DelayRTPLock = new object();
        private static long _DelayRTP;

        private static bool _RebootRequired;
        private static bool _SafeModeRebootRequired;

        private static int _OOBEModeQuite = -1;
        private static int _QuiteMode;
        private static readonly object _QuiteModeLock = new object();
        private static DateTime _QuiteModeChecked = DateTime.MinValue;

        private static int _IsICB = -1;
        private static readonly object _IsICBLock = new object();
        private static string _CurrentVersion = string.Empty;

        private static int MainThreadId;
        internal static DateTime StartTime;
        private static Form ofrmLoading;

        /// <summary>
        /// The main window. Main sets it as mainWindow, the Program pieces read it as ofrmMain or
        /// MainForm: one field under three names.
        /// </summary>
        internal static frmMain ofrmMain;
        internal static frmMain mainWindow { get { return ofrmMain; } set { ofrmMain = value; } }
        internal static frmMain MainForm { get { return ofrmMain; } }

        /// <summary>Notices asked for before the main window is shown; frmMain shows them once shown.</summary>
        private static readonly List<string> pendingNotices = new List<string>();

        #endregion

        #region Calls Main makes under other names

        internal static bool containsArgument(string argument, string[] args) { return ArgumentExists(argument, args); }
        internal static string getArgumentValue(string argument, string[] args) { return GetArgumentValue(argument, args); }
        internal static void runAsAdmin(bool elevated, bool removePeanuts, string[] args) { AlternativeStart(elevated, removePeanuts, args); }
        internal static bool isAlreadyRunning() { return ContextMenuVisible(); }
        internal static void eventHander(ProtectionManagerClient.ProtectionEvents protectionEvent, object data, bool notify) { OnProtectionEvent(protectionEvent, data, notify); }
        internal static void updateSubscriptionStatus(SubscriptionManager.SubscriptionStatuses status) { LastSubscriptionStatus = status; LastSubscriptionUpdate = DateTime.Now; }
        internal static SubscriptionManager.SubscriptionStatuses getCachedSubscriptionStatus() { return LastSubscriptionStatus; }

        #endregion

        #region Start steps

        internal static void setStartTime(DateTime time) { StartTime = time; }

        internal static void setLastStartTime(DateTime time) { Settings.setSetting(SETTING_LAST_START, time); }

        internal static bool isLaunchedByInstaller(string[] args) { return containsArgument(AlraviaArguments.INSTALLER, args); }

        /// <summary>
        /// Scheduled scans run only when the last one is more than 20 hours old; a stored value
        /// under 10 counts as never run. A clock set back gives negative hours, so no scan.
        /// </summary>
        internal static bool IsScheduledScanDue(long lastScheduledScan, DateTime now)
        {
            return lastScheduledScan < 10 || new TimeSpan(now.Ticks - lastScheduledScan).TotalHours > 20;
        }

        internal static bool hasScanHistory()
        {
            DateTime scanDate;
            return ScanManager.ScanResults.getLastScanResultsID(out scanDate).Length > 0;
        }

        internal static bool hasScheduledScanRun() { return Settings.getSettingInt64(SETTING_LAST_SCHEDULED_SCAN) >= 10; }

        internal static void startProtection(bool defaultThread)
        {
            try
            {
                if (!ProtectionManagerClient.start(defaultThread))
                    LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "startProtection", "the protection core did not start", null);
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "startProtection", "", ex);
            }
        }

        internal static void notifyInstallFinished()
        {
            EventLogManager.sendEventLog(new EventLogManager.EventLog(LOG_INSTALL, "", "InstallFinished", "", 0, 0, 0, 0, 0, 0, 0, CurrentVersion), true);
        }

        /// <summary>There is no first-run (OOBE) screen: the OOBE start ends OOBE mode at once.</summary>
        internal static void showOOBE(string parameter) { EndOOBEMode(false, true, parameter); }

        /// <summary>Queues a tray notice of the language key's text, shown once the main window is.</summary>
        internal static void notifyUser(bool showWindow, bool balloon, string key)
        {
            if (balloon)
                AddNotice(LanguageManager.GetString(key, "AlraVia is installed and protects your computer."));
        }

        /// <summary>Asks the user, by a tray notice, to keep the daily scan; counts each request.</summary>
        internal static void requestUserScanSchedule(bool notify, int seconds)
        {
            Settings.setSetting(MainSettings.DAILY_SCAN_REQUEST_NOTIFY_USER, Settings.getSettingInt32(MainSettings.DAILY_SCAN_REQUEST_NOTIFY_USER) + 1);
            if (notify)
                AddNotice(LanguageManager.GetString("DailyScanRequest", "Keep AlraVia's daily scan on to stay protected."));
        }

        /// <summary>Queues the trial notice: days left of the trial.</summary>
        internal static void showNotifications()
        {
            AddNotice(string.Format(LanguageManager.GetString("TrialDaysLeft", "Trial version: {0} days left."), SubscriptionManager.getTrialDaysRemaining()));
        }

        /// <summary>A tray balloon of the main window, from any thread; nothing while there is no window.</summary>
        internal static void showToolTip(string title, string text, ToolTipIcon icon, int milliseconds)
        {
            try
            {
                if (ofrmMain == null || ofrmMain.IsDisposed)
                    return;
                if (ofrmMain.InvokeRequired)
                    ofrmMain.BeginInvoke((MethodInvoker)delegate { ofrmMain.ShowBalloonTooltip(title, text, icon, milliseconds); });
                else
                    ofrmMain.ShowBalloonTooltip(title, text, icon, milliseconds);
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "showToolTip", title, ex);
            }
        }

        private static void AddNotice(string text)
        {
            lock (pendingNotices)
                pendingNotices.Add(text);
        }

        /// <summary>The notices queued so far, emptied.</summary>
        internal static List<string> TakeNotices()
        {
            lock (pendingNotices)
            {
                List<string> notices = new List<string>(pendingNotices);
                pendingNotices.Clear();
                return notices;
            }
        }

        #endregion

        #region Windows

        /// <summary>A message box over owner: the main window dims behind its own; any other owner gets Pop's.</summary>
        internal static DialogResult PopEx(IWin32Window owner, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool risk, int width = 0)
        {
            frmMain window = owner as frmMain;
            if (window != null)
                return window.ShowMessageBox((string)text, (string)caption, buttons, defaultButton, icon, risk, width);
            return Pop(owner, text, caption, buttons, defaultButton, icon, risk, width);
        }

        /// <summary>Shows the main window, from any thread.</summary>
        internal static void OpenMainForm()
        {
            if (ofrmMain != null && !ofrmMain.IsDisposed)
                ofrmMain.Invoke(new MethodInvoker(delegate { ofrmMain.ShowForm(true, false); }));
        }

        /// <summary>On the loading form's own thread CloseLoadingForm closes it directly.</summary>
        private static void CloseLoadingFormOnOwnerThread()
        {
            CloseLoadingForm();
        }

        #endregion

        #region Updates

        /// <summary>Whether the window stays open once an update check ends.</summary>
        internal static bool StayOpened { get; private set; }

        internal static void setStayOpened(bool stayOpened) { StayOpened = stayOpened; }

        /// <summary>No update installs while a scan or a removal runs.</summary>
        internal static bool isUpdateBlocked() { return ScanManager.IsScanning || ScanManager.IsQuarantineRunning; }

        internal static bool isUpdateInProgress() { return SoftwareUpdating; }

        internal static void setIsUpdating(bool updating) { SoftwareUpdating = updating; }

        /// <summary>The updater's message box: it names the title first, Pop takes the text first.</summary>
        internal static DialogResult showMessageBox(object owner, string title, string text, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool risk)
        {
            return Pop(owner, text, title, buttons, defaultButton, icon, risk);
        }

        #endregion

        #region Single instance

        /// <summary>The file through which a second start hands its command to the running copy.</summary>
        internal static string ExplorerLockPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), PRODUCT_NAME, "explorer.lock"); }
        }

        /// <summary>Leaves a command for the running copy, which reads it with takeExplorerLock.</summary>
        internal static void setExplorerLock(string command)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(ExplorerLockPath));
                string temp = ExplorerLockPath + "." + Process.GetCurrentProcess().Id;
                File.WriteAllText(temp, command);
                if (File.Exists(ExplorerLockPath))
                    File.Delete(ExplorerLockPath);
                File.Move(temp, ExplorerLockPath);
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "setExplorerLock", command, ex);
            }
        }

        /// <summary>The command left by another start, removed once read; empty when there is none.</summary>
        internal static string takeExplorerLock()
        {
            try
            {
                if (!File.Exists(ExplorerLockPath))
                    return "";
                string command = File.ReadAllText(ExplorerLockPath);
                File.Delete(ExplorerLockPath);
                return command;
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "takeExplorerLock", "", ex);
                return "";
            }
        }

        /// <summary>
        /// Acts, in the running copy, on a command a second start handed over: show the window,
        /// scan the path given, or run the scheduled scan when it is due. LoadFeatureEx brings
        /// the window to the front.
        /// </summary>
        internal static void RunInstanceCommand(string command)
        {
            if (command == INSTANCE_COMMAND_SHOW)
            {
                LoadFeatureEx(ofrmMain.LoadedFeature, ofrmMain.LoadedFeatureArgs, false);
            }
            else if (command.StartsWith(INSTANCE_COMMAND_SCAN) && command.Length > INSTANCE_COMMAND_SCAN.Length)
            {
                LoadFeatureEx(frmMain.Features.Scan, command.Substring(INSTANCE_COMMAND_SCAN.Length), true);
            }
            else if (command == INSTANCE_COMMAND_SCHEDULED_SCAN && IsScheduledScanDue(Settings.getSettingInt64(SETTING_LAST_SCHEDULED_SCAN), DateTime.Now))
            {
                Settings.setSetting(SETTING_LAST_SCHEDULED_SCAN, DateTime.Now.Ticks);
                EventLogManager.addQueuedEventLog(new EventLogManager.EventLog(LOG_SCHEDULED_SCAN, "", SCHEDULED_SCAN_STARTED, "", 0, 0, 0, 0, 0, 0, 0, CurrentVersion));
                LoadFeatureEx(frmMain.Features.Scan, SCHEDULED_SCAN_PARAMETER, true);
            }
        }

        #endregion
    }
}
