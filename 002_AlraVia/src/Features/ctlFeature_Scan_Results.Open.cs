using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlraVia.GUI;
using AlraVia.Managers;
using Reason.garraRen;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using static Reason.rsEngine.ScanManager;
using static Reason.rsEngine.Utilities.WebBrowserUtils;

namespace AlraVia.Features
{
    /// <summary>
    /// The results of a scan, or (the unhandled view) the last scan's detections still to act on:
    /// its constructor and Load, the quarantine request and task, and the members its pieces call
    /// that none of them holds.
    /// </summary>
    internal partial class ctlFeature_Scan_Results : UserControl
    {
        private ScanResults ScanResults;
        private bool IsLoaded;
        private bool ShowHandledDetections = true;
        private int currentLoadPercent = -1;
        private readonly List<string> ScanResultsPendingRemoval = new List<string>();
        private int QuarantiningCountTotal;
        private int QuarantiningCountRemoved;

        /// <summary>The quarantine under way; scanOverCallBack reads its request through the members below.</summary>
        private QuarantineTask quarantineTask;
        private List<ScanDetectionObject> scanDetectionObjects { get { return quarantineTask.request.scanDetectionObjects; } }
        private bool restorepoint { get { return quarantineTask.request.restorepoint; } }
        private List<WebBrowsers> HijackedWebBrowsers { get { return quarantineTask.HijackedWebBrowsers; } }
        private BrowserManager.ResetBrowserProviders ResetBrowserProvider { get { return quarantineTask.ResetBrowserProvider; } }

        /// <param name="results">The scan's results; the unhandled view loads the last scan's from the cache.</param>
        internal ctlFeature_Scan_Results(ScanResults results, bool unhandled)
        {
            InitializeComponent();
            ScanResults = unhandled ? ScanResultsCache.Load(ScanResultsCache.GetCachedResultsFile(), true) : results;
            if (ScanResults == null)
                ScanResults = new ScanResults();
            lblHeader.Text = LanguageManager.GetString(unhandled ? "ScanResults_HeaderUnhandled" : "ScanResults_Header", unhandled ? "UNHANDLED DETECTIONS" : "SCAN RESULTS");
            cmdQuarantine.Text = LanguageManager.GetString("ScanResults_Quarantine", "Quarantine Selected");
            menuView.Text = LanguageManager.GetString("ScanResults_MenuView", "View details");
            menuOpen.Text = LanguageManager.GetString("ScanResults_MenuOpen", "Open file location");
            menuResolve.Text = LanguageManager.GetString("ScanResults_MenuResolve", "Copy location");
            menuExclude.Text = LanguageManager.GetString("ScanResults_MenuExclude", "Ignore (exclude)");
        }

        /// <summary>
        /// The list fills off the UI thread; its rows reach the list through Invoke. Under Mono Load
        /// comes again each time the window's handle is rebuilt (tray and back), so it runs once.
        /// </summary>
        private void ctlFeature_Scan_Results_Load(object sender, EventArgs e)
        {
            Load -= ctlFeature_Scan_Results_Load;
            pictLoading.Visible = true;
            ThreadPool.QueueUserWorkItem(delegate { FormScanDetections_Load(); });
        }

        #region The quarantine request and task

        internal sealed class QuarantineRequest
        {
            internal List<ScanDetectionObject> scanDetectionObjects;
            internal bool restorepoint;
            internal ctlFeature_Scan_Results owner;
        }

        internal sealed class QuarantineTask
        {
            internal QuarantineRequest request;
            internal List<WebBrowsers> HijackedWebBrowsers = new List<WebBrowsers>();
            internal BrowserManager.ResetBrowserProviders ResetBrowserProvider;

            /// <summary>Quarantines the request's detections on a pool thread (scanOverCallBack).</summary>
            internal void Run(object state)
            {
                request.owner.quarantineTask = this;
                Program.setQuarantining(true);
                request.owner.scanOverCallBack(state);
            }
        }

        // The same jobs under the names scanOverCallBack calls them by.
        private void QuarantineManager_QuarantineDetailEvent(Quarantine.QuarantineDetails result, ScanDetectionObject detection, string message) { ReportQuarantineResult(result, detection, message); }
        private void QuarantineManager_QuarantineObjectCompleteEvent(ScanDetectionObject detection) { QuarantiningCountRemoved++; }
        private bool resultListContains(string id) { return ContainsSDO(id); }
        private void removeResult(string id, bool forceSafeMode) { CompleteSDOToList(id, forceSafeMode); }

        /// <summary>The rows still listed.</summary>
        private int scanState_checkVirus() { return GetItemCount(); }
        private int GetScanResultCount() { return GetItemCount(); }

        /// <summary>Nothing is left to act on: Home shows the state after the removal.</summary>
        private void rescanComplete()
        {
            Program.RefreshStatus(true);
            frmMain.LoadScreen(frmMain.Features.Home, null);
        }

        private void HandleEmptyScanResults() { rescanComplete(); }

        #endregion

        #region Loading and the counts

        private void ShadowImage(int percent) { SetLoadPercent(percent); }

        private string GetDescription(ScanObject.Risks risk)
        {
            string description = GetRiskString(risk);
            return description.Length > 0 ? description : risk.ToString();
        }

        /// <summary>
        /// The list's three columns (name, risk, details) across its width: loading clears the
        /// list, columns and all, before it fills it.
        /// </summary>
        private void DoLayout()
        {
            listScanResults.SafeInvoke(delegate
            {
                if (listScanResults.Columns.Count == 0)
                {
                    listScanResults.Columns.Add("", 10);
                    listScanResults.Columns.Add("", 10);
                    listScanResults.Columns.Add("", 10);
                }
                int width = listScanResults.ClientSize.Width;
                listScanResults.Columns[0].Width = width * 35 / 100;
                listScanResults.Columns[1].Width = width * 15 / 100;
                listScanResults.Columns[2].Width = width - listScanResults.Columns[0].Width - listScanResults.Columns[1].Width;
            });
            FinishLoadingResults();
        }

        /// <summary>The list is filled: the counts show and the load bar goes.</summary>
        private void ShowLoadedResults()
        {
            pictLoading.Visible = false;
            ShowCheckedCounts();
        }

        /// <summary>The checked and listed rows, under the "all" checkbox.</summary>
        private void ShowCheckedCounts()
        {
            lblCheckedCounts.Text = LanguageManager.GetString("ScanResults_CheckedCounts", "{0} of {1} selected").Replace("{0}", listScanResults.CheckedItems.Count.ToString()).Replace("{1}", listScanResults.Items.Count.ToString());
        }

        private void UpdateResultsCount() { UpdateCheckedCounts(); }

        /// <summary>No detection to list: the screen gives way to Home.</summary>
        private void Dispose_Explicit()
        {
            if (!IsDisposed && IsHandleCreated)
                BeginInvoke(new MethodInvoker(delegate { frmMain.LoadScreen(frmMain.Features.Home, null); }));
        }

        /// <summary>The selected detection's details: its name, risk, path and, for a file, its hash and signer.</summary>
        private void menuView_Click(object sender, EventArgs e)
        {
            if (listScanResults.SelectedItems.Count != 1)
                return;
            ScanDetectionObject sdo = (ScanDetectionObject)listScanResults.SelectedItems[0].Tag;
            StringBuilder details = new StringBuilder();
            details.AppendLine(sdo.DetectionName);
            details.AppendLine(GetDescription(sdo.Risk));
            details.AppendLine(sdo.DetectionObjectPath);
            FileObject file = sdo.ScanObject as FileObject;
            if (file != null)
            {
                details.AppendLine("SHA1: " + GetFileSha1(file));
                details.AppendLine(LanguageManager.GetString("ScanResults_Signer", "Signed by: ") + GetFileSignerName(file));
            }
            Program.Pop(ParentForm, details.ToString(), LanguageManager.GetString("ScanResults_Details", "Details"), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Information, false);
        }

        #endregion

        #region Names Results.Quarantine calls the proxies by

        private static object GetListItems(object listView) { return GetListViewItems(listView); }
        private static bool MoveNextItem(object enumerator) { return EnumeratorMoveNext(enumerator); }
        private static object GetCurrentItem(object enumerator) { return GetEnumeratorCurrent(enumerator); }
        private static bool IsItemChecked(object item) { return GetItemChecked(item); }
        private static object GetItemKey(object item) { return GetItemName(item); }
        private static object GetSettingValue(object key) { return GetSettingString(key); }
        private static bool TextEquals(object first, object second) { return StringsEqual(first, second); }
        private static DialogResult ShowMessageBox(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool flag) { return ShowMessage(owner, text, caption, buttons, defaultButton, icon, flag); }
        private static object ReplacePlaceholder(object text, object oldValue, object newValue) { return ReplaceText(text, oldValue, newValue); }
        private static int ComputeProgressPosition(int first, int second) { return MaxValue(first, second); }
        private static void UpdateQuarantineProgress(object mainForm, object text, int total, int position) { NotifyMainForm(mainForm, text, total, position); }
        private static void DisposeObject(object disposable) { ((IDisposable)disposable).Dispose(); }
        private static int GetTextLength(object text) { return ((string)text ?? "").Length; }
        private static object ConvertToText(object value) { return Convert.ToString(value); }
        private static ConfigurationManager.LicenseModes GetLicenseType() { return ConfigurationManager.LicenseMode; }
        private static bool IsUserRegistrationEnabled() { return ConfigurationManager.EnableRegisterUser; }
        private static string GetLocalizedString(string key, string defaultText) { return LanguageManager.GetString(key, defaultText); }
        private static void LogError(string manager, string className, string method, string type, Exception ex) { LogManager.logError(manager, className, method, type, ex); }
        private static DialogResult ShowDialogForm(Form form, object owner, bool topMost, bool center, bool dimOwner) { return Program.PopForm(form, owner, topMost, center, dimOwner); }
        private static bool IsHijackedBrowserDetection(ScanDetectionObject detection) { return detection is ScanDetectionObject.DetectionBrowserObject || detection.ObjectType == ScanDetectionObject.ObjectTypes.KnownLegalBrowserInformationTamper; }

        #endregion

        #region Helpers the pieces call under other classes' names

        /// <summary>The "all" checkbox; EditValue sets it without checking every row.</summary>
        private sealed class HeaderCheckBox : CheckBox
        {
            private bool settingEditValue;

            internal bool EditValue
            {
                get { return Checked; }
                set
                {
                    settingEditValue = true;
                    Checked = value;
                    settingEditValue = false;
                }
            }

            protected override void OnCheckedChanged(EventArgs e)
            {
                if (!settingEditValue)
                    base.OnCheckedChanged(e);
            }
        }

        /// <summary>The registration the removal asks for when it is on: it registers this installation with the API.</summary>
        private sealed class frmRegisterUser : Form
        {
            internal frmRegisterUser(bool force)
            {
                Text = LanguageManager.GetString("RegisterUser_Title", "Register");
                Shown += delegate
                {
                    APIManager.registerUser(force);
                    DialogResult = DialogResult.OK;
                };
            }
        }

        private sealed class ResourceStrings
        {
            internal static readonly ResourceStrings Default = new ResourceStrings();
            internal string Get(int id) { return Reason.rsEngine.StringLookup.Strings.Get(id); }
        }

        private static class LanguageVariables
        {
            internal const string SecurityFeature_Restore_Point_String_6 = "SecurityFeature_Restore_Point_String_6";
            internal const string SecurityFeature_Scan_Results_String_1 = "SecurityFeature_Scan_Results_String_1";
        }

        /// <summary>The risk names the list shows.</summary>
        private static class Language
        {
            internal static class Lang
            {
                internal static string High { get { return LanguageManager.GetString("Risk_High", "High"); } }
                internal static string Medium { get { return LanguageManager.GetString("Risk_Medium", "Medium"); } }
                internal static string VeryHigh { get { return LanguageManager.GetString("Risk_VeryHigh", "Very high"); } }
                internal static string Safe { get { return LanguageManager.GetString("Risk_Safe", "Safe"); } }
            }
        }

        private static class Resources
        {
            internal static Image GetImageBySize(string name) { return Properties.Resources.ResourceManager.GetObject(name) as Image ?? Properties.Resources._base; }
        }

        private static class AlraViaGUI
        {
            internal static bool IsLiveMonitoringEnabled { get { return ProtectionManagerClient.IsActive; } }
            internal static readonly Font FontRebootPending = new Font("Segoe UI", 9f, FontStyle.Italic);
            internal static void MessageBoxEx(string manager, string className, string method, string type, Exception ex) { LogManager.logError(manager, className, method, type, ex); }
        }

        private static class progressbar
        {
            internal static void SetProgressBarData(frmMain mainForm, string text, int total, int current) { mainForm.UpdateStatusSimple(text, total, current); }
        }

        /// <summary>A restart or a safe-mode restart is asked for; the program notes it for the next start.</summary>
        private static class shutdownHandler
        {
            internal static void safemodeReboot() { Program.SafeModeRebootRequired = true; }
            internal static void rebootOS(bool force) { Program.RebootRequired = true; }
        }

        private static class ctlApp_MainLayoutController
        {
            internal static bool IsInPopUpMode { get { return false; } }
        }

        private static class FormMain
        {
            internal static bool UseIDSEngine { get { return false; } }
        }

        private static class Debug2
        {
            internal static void WriteException(Exception ex) { LogManager.logError(Program.moduleName, "ctlFeature_Scan_Results", "", "", ex); }
        }

        private static class SmartAssembly
        {
            internal static class Diagnostics
            {
                internal static class ExceptionGlobalHandler
                {
                    internal static void HandleException(string page, string method, string id, string text, Exception ex) { LogManager.logError(page, "ctlFeature_Scan_Results", method, text, ex); }
                }
            }
        }

        private static class RooTrapper
        {
            internal static class ExceptionManager
            {
                internal static class RTExceptionLogger
                {
                    internal enum ApplicationComponent { AlraViaProtectionCore }

                    internal static void ReportException(ApplicationComponent component, string className, string method, string text, Exception ex) { LogManager.logError(component.ToString(), className, method, text, ex); }
                }
            }
        }

        private static class WarningManager
        {
            internal static void ShowScanResultsMarkedForQuarantine()
            {
                Program.Pop(Program.ofrmMain, LanguageManager.GetString("ScanResults_MarkedForQuarantine", "The item will be quarantined when the program restarts."), Program.PRODUCT_NAME, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Information, false);
            }
        }

        #endregion
    }
}
