using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlraVia.Features;
using AlraVia.Managers;
using AlraVia.Tests.Engine;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using Xunit;
using static Reason.rsEngine.ScanManager;
using P = AlraVia.Program;

namespace AlraVia.Tests.Screens
{
    /// <summary>
    /// The feature screens in the main window, driven through their own handlers, with the API
    /// stand-in as the cloud. A new user's home holds a download and a start-up program the
    /// stand-in knows as bad. The program's dialogs are answered as they open.
    /// </summary>
    [Collection(Sandbox.Collection)]
    public class ScreensTests : IClassFixture<ApiServerFixture>, IDisposable
    {
        private const string Trojan = "AlraVia test sample: Trojan.Agent", Adware = "AlraVia test sample: Adware.Bundler";
        private readonly string home, downloads, startup;
        private readonly frmMain window;
        private readonly System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer { Interval = 100 };
        private readonly List<string> dialogs = new List<string>();
        private readonly List<string> messages = new List<string>();
        private Func<Form, DialogResult> answer = f => DialogResult.OK;

        public ScreensTests(ApiServerFixture fixture)
        {
            Sandbox.Reset();
            home = Sandbox.Root;
            Environment.SetEnvironmentVariable("USERPROFILE", home);
            Environment.SetEnvironmentVariable("TEMP", Path.Combine(home, "AppData", "Local", "Temp"));
            Assert.True(Manager.initialize(StringUtils.createMD5Hash(Manager.UUID)));
            Settings.setSetting(APIManager.ServerSetting, fixture.Server.Address);
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            foreach (string folder in new[] { Path.Combine(home, "Downloads"), Path.Combine(appData, "Microsoft"), Path.Combine(home, "Projects") })
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            downloads = Write(Path.Combine(home, "Downloads", "free_player_setup.exe"), Trojan);
            startup = Write(Path.Combine(appData, "Microsoft", "Windows", "Start Menu", "Programs", "Startup", "updater.exe"), Adware);

            window = new frmMain(frmMain.Features.Home, null, true, false);
            P.ofrmMain = window;
            window.Show();
            answerer.Tick += delegate
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != window && f.Visible && f.Modal).ToList())
                {
                    dialogs.Add(dialog.Text);
                    messages.AddRange(dialog.Controls.OfType<AlraVia.GUI.HtmlRenderer.HtmlLabel>().Select(html => html.Width + ": " + html.Controls[0].Text));
                    dialog.DialogResult = answer(dialog);
                }
            };
            answerer.Start();
            WaitFor(() => window.LoadedFeature == frmMain.Features.Home);
        }

        public void Dispose()
        {
            answerer.Stop();
            ScanManager.cancelScan = true;
            WaitFor(() => !ScanManager.IsScanning);
            P.ofrmMain = null;
            window.Dispose();
            Settings.setSetting(APIManager.ServerSetting, "");
        }

        private static string Write(string path, string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }

        private static void WaitFor(Func<bool> condition, int seconds = 60, Func<string> state = null)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end && !condition(); Thread.Sleep(20))
                Application.DoEvents();
            Assert.True(condition(), "timed out " + (state != null ? state() : ""));
        }

        private static void Pump(int milliseconds)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(milliseconds); DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
        }

        private T Screen<T>() where T : Control
        {
            return (T)Field<Control>(window, "panelFeature").Controls[0];
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Click(object owner, string handler)
        {
            owner.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { owner, EventArgs.Empty });
        }

        /// <summary>Runs a scan of the type from the Scan screen to the screen it ends on.</summary>
        private void Scan(ScanTypes type, frmMain.Features endsOn)
        {
            window.LoadFeature(frmMain.Features.Scan, type, true);
            WaitFor(() => window.LoadedFeature == endsOn && !ScanManager.IsScanning, 60, () => window.LoadedFeature + " " + string.Join("|", dialogs));
        }

        private List<ListViewItem> ResultRows()
        {
            ctlFeature_Scan_Results results = Screen<ctlFeature_Scan_Results>();
            WaitFor(() => Field<bool>(results, "IsLoaded"));
            return Field<ListView>(results, "listScanResults").Items.Cast<ListViewItem>().ToList();
        }

        private static string PathOf(ListViewItem row) { return ((ScanDetectionObject)row.Tag).DetectionObjectPath; }

        [Fact]
        public void HomeShowsTheFirstScanAlertAndItsScanButtonRunsAQuickScanThatEndsOnTheCheckedDetections()
        {
            ctlFeature_Home homeScreen = Screen<ctlFeature_Home>();
            WaitFor(() => Field<Control>(homeScreen, "lnkAlert1").Tag != null);
            Assert.True(Field<Control>(homeScreen, "panelAlert1").Visible);
            Assert.Equal(Reason.rsEngine.StringLookup.Strings.Get(20098), Field<Control>(homeScreen, "lnkAlert1").Tag);
            Assert.False(Field<Control>(homeScreen, "cmdUnhandledDetections").Visible);
            string never = Field<Control>(homeScreen, "lblLastScanQuick").Text;

            Click(homeScreen, "ScanButton_Clicked");
            Assert.Equal(frmMain.Features.Scan, window.LoadedFeature);
            WaitFor(() => window.LoadedFeature == frmMain.Features.ScanResults);

            List<ListViewItem> rows = ResultRows();
            Assert.Equal(new[] { downloads, startup }.OrderBy(p => p), rows.Select(PathOf).OrderBy(p => p));
            Assert.All(rows, row => Assert.True(row.Checked));
            Assert.Equal("Very high", rows.Single(row => PathOf(row) == downloads).SubItems[1].Text);
            Assert.Equal("High", rows.Single(row => PathOf(row) == startup).SubItems[1].Text);
            Assert.Equal(1, dialogs.Count(d => d == "Threat Alert"));
            // The alert's HTML is shown as text, as wide as the scan screen asks.
            Assert.StartsWith("500: We found 2 threats on this system.", messages.Single());
            Assert.DoesNotContain("<", messages.Single());
            // The cloud phase reports progress with an empty message, which the screen shows as it is.
            Assert.DoesNotContain("update_ScanProgress", File.ReadAllText(LogManager.LogFilePath));

            // Closed to the tray and shown again by a second start, the screen is kept as it was:
            // its rows listed once and no load bar.
            ctlFeature_Scan_Results shown = Screen<ctlFeature_Scan_Results>();
            window.Close();
            P.RunInstanceCommand(P.INSTANCE_COMMAND_SHOW);
            Pump(1000);
            Assert.Same(shown, Screen<ctlFeature_Scan_Results>());
            Assert.Equal(2, ResultRows().Count);
            Assert.False(Field<Control>(shown, "pictLoading").Visible);

            window.LoadFeature(frmMain.Features.Home, null, true);
            homeScreen = Screen<ctlFeature_Home>();
            Assert.NotEqual(never, Field<Control>(homeScreen, "lblLastScanQuick").Text);
            Assert.True(Field<Control>(homeScreen, "cmdUnhandledDetections").Visible);
            Click(homeScreen, "cmdUnhandledDetections_Click");
            Assert.Equal(frmMain.Features.ScanResults_Unhandled, window.LoadedFeature);
            Assert.Equal(2, ResultRows().Count);
        }

        [Fact]
        public void AnAlertThatCountsDaysShowsTheCountInItsText()
        {
            ScanManager.ScanResultsCache.Save(new ScanResults(ScanTypes.Quick, null) { ID = DateTime.Now.ToString("yyyyMMddHHmmssfff"), ScanDate = DateTime.Now });
            Settings.setSetting("SubscriptionState", "Expired");
            window.LoadFeature(frmMain.Features.Home, null, true);
            ctlFeature_Home homeScreen = Screen<ctlFeature_Home>();
            WaitFor(() => Field<Control>(homeScreen, "panelAlert1").Visible);
            string days = Math.Max(0, Reason.garraRen.SubscriptionManager.getSubscriptionDaysRemaining()).ToString();
            Assert.Equal(LanguageManager.screenText("Features.Home.Alerts.Essential.4.Details").Replace("{0}", days), Field<Control>(homeScreen, "lblAlert1Details").Text);
        }

        [Fact]
        public void AScanShowsItsProgressAndPausesResumesAndCancelsAfterConfirming()
        {
            for (int i = 0; i < 300; i++)
                Write(System.IO.Path.Combine(home, "Downloads", "doc" + i + ".exe"), "clean " + i);
            int reports = 0;
            ManualResetEventSlim paused = new ManualResetEventSlim();
            ScanProgressEventHandler hold = (percent, message) => { if (Interlocked.Increment(ref reports) == 20) paused.Wait(30000); };
            ScanManager.ScanProgressEvent += hold;
            try
            {
                window.LoadFeature(frmMain.Features.Scan, ScanTypes.Quick, true);
                WaitFor(() => reports >= 20);
                ctlFeature_Scan scan = Screen<ctlFeature_Scan>();
                Pump(300);
                Assert.Equal("QUICK SCAN", Field<Control>(scan, "lblScanType").Text);
                Assert.Matches("^Files scanned: [1-9]", Field<Control>(scan, "lblScanCount").Text);
                Assert.EndsWith("%", Field<Control>(scan, "lblScanStatusPercent").Text);

                Click(scan, "cmdScanPause_Click");
                paused.Set();
                Assert.True(ScanManager.pauseScan && FileScanManager.pauseBulkScan);
                Assert.Equal("Resume Scan", Field<Control>(scan, "cmdScanPause").Text);
                Pump(500);
                int held = reports;
                Pump(1000);
                Assert.Equal(held, reports);
                Assert.True(ScanManager.IsScanning);

                Click(scan, "cmdScanPause_Click");
                Assert.False(ScanManager.pauseScan);
                WaitFor(() => reports > held);

                answer = f => DialogResult.Yes;
                Click(scan, "cmdScanCancel_Click");
                Assert.Contains("Cancel scan", dialogs);
                WaitFor(() => window.LoadedFeature == frmMain.Features.Home && !ScanManager.IsScanning);
                Assert.True(ScanManager.currentScanResults.ScanCanceled);
            }
            finally
            {
                paused.Set();
                ScanManager.ScanProgressEvent -= hold;
            }
        }

        [Fact]
        public void QuarantiningTheCheckedDetectionsRemovesThemWithTheOverlayAndHomeShowsNoneLeft()
        {
            Scan(ScanTypes.Quick, frmMain.Features.ScanResults);
            Assert.Equal(2, ResultRows().Count);
            bool overlay = false;
            Quarantine.QuarantineDetailEventHandler watch = (detail, detection, message) => overlay |= Field<Control>(window, "panelQuarantining") != null;
            Quarantine.QuarantineManager.QuarantineDetailEvent += watch;
            try
            {
                answer = f => DialogResult.Yes;
                Click(Screen<ctlFeature_Scan_Results>(), "cmdQuarantine_Click");
                WaitFor(() => window.LoadedFeature == frmMain.Features.Home);
            }
            finally
            {
                Quarantine.QuarantineManager.QuarantineDetailEvent -= watch;
            }

            Assert.True(overlay);
            Assert.False(File.Exists(downloads) || File.Exists(startup));
            Assert.Null(Field<Control>(window, "panelQuarantining"));
            ctlFeature_Home homeScreen = Screen<ctlFeature_Home>();
            Assert.False(Field<Control>(homeScreen, "cmdUnhandledDetections").Visible);
            Assert.True(Field<Control>(homeScreen, "lblLastScanQuick").Visible);
        }

        [Fact]
        public void IgnoringADetectionExcludesItFromTheNextScan()
        {
            Scan(ScanTypes.Quick, frmMain.Features.ScanResults);
            ListViewItem row = ResultRows().Single(r => PathOf(r) == downloads);
            row.Selected = true;
            answer = f => DialogResult.Yes;
            Click(Screen<ctlFeature_Scan_Results>(), "ExcludeToolStripMenuItem_Click");
            Assert.Equal(new[] { startup }, ResultRows().Select(PathOf));

            Scan(ScanTypes.Quick, frmMain.Features.ScanResults);
            Assert.Equal(new[] { startup }, ResultRows().Select(PathOf));
            Assert.True(File.Exists(downloads));
        }

        [Fact]
        public void ACleanScanEndsOnTheSummaryWhoseContinueGoesHome()
        {
            File.Delete(downloads);
            File.Delete(startup);
            Scan(ScanTypes.Quick, frmMain.Features.Scan_Post);

            ctlFeature_Scan_Post summary = Screen<ctlFeature_Scan_Post>();
            Assert.Equal("Scan type:  Quick", Field<Control>(summary, "lblScanType").Text);
            Assert.Matches("^Scanned:  [0-9]{7} files$", Field<Control>(summary, "lblScanned").Text);
            Assert.Equal("Detections:  0 items", Field<Control>(summary, "lblDetections").Text);
            Click(summary, "HomeButton_Click");
            Assert.Equal(frmMain.Features.Home, window.LoadedFeature);
        }

        [Fact]
        public void ACustomScanCoversOnlyTheFoldersPickedInTheFolderBrowser()
        {
            string picked = Write(System.IO.Path.Combine(home, "Projects", "a", "tool.exe"), Trojan);
            Write(System.IO.Path.Combine(home, "Projects", "b", "tool.exe"), Trojan);
            answer = dialog =>
            {
                TreeView tree = dialog.Controls.OfType<AlraVia.GUI.BaseControls.FolderBrowser>().Single().Controls.OfType<TreeView>().Single();
                TreeNode node = tree.Nodes[0];
                foreach (string part in System.IO.Path.GetDirectoryName(picked).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    node.Expand();
                    node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == part);
                }
                node.Checked = true;
                return DialogResult.OK;
            };
            window.LoadFeature(frmMain.Features.Scan, null, true);
            Click(Screen<ctlFeature_Scan>(), "cmdScanCustom_Click");
            WaitFor(() => window.LoadedFeature == frmMain.Features.ScanResults && !ScanManager.IsScanning);

            Assert.Equal(new[] { picked }, ResultRows().Select(PathOf));
            Assert.Equal(ScanTypes.Custom, ScanManager.currentScanResults.ScanType);
        }

        [Fact]
        public void TheLicenceModeRefusesRemovalWithoutAnActiveSubscription()
        {
            Scan(ScanTypes.Quick, frmMain.Features.ScanResults);
            Assert.Equal(2, ResultRows().Count);
            ConfigurationManager.LicenseModes mode = ConfigurationManager.LicenseMode;
            ConfigurationManager.LicenseMode = ConfigurationManager.LicenseModes.Removal;
            try
            {
                answer = f => DialogResult.Yes;
                Click(Screen<ctlFeature_Scan_Results>(), "cmdQuarantine_Click");
                WaitFor(() => dialogs.Count(d => d != "Threat Alert") >= 2, 30);
                Pump(300);
            }
            finally
            {
                ConfigurationManager.LicenseMode = mode;
            }
            Assert.Equal(2, dialogs.Count(d => d != "Threat Alert"));
            Assert.True(File.Exists(downloads) && File.Exists(startup));
            Assert.Equal(frmMain.Features.ScanResults, window.LoadedFeature);
        }

        [Fact]
        public void WithoutTheApiTheScanStopsAtItsCheckAndGoesHome()
        {
            Settings.setSetting(APIManager.ServerSetting, "http://127.0.0.1:1/");
            ScanManager.currentScanResults = null;
            answer = f => DialogResult.Abort;
            window.LoadFeature(frmMain.Features.Scan, ScanTypes.Quick, true);
            WaitFor(() => dialogs.Count > 0 && window.LoadedFeature == frmMain.Features.Home);
            Assert.Null(ScanManager.currentScanResults);
            Assert.False(P.ScanInProgress);
        }
    }
}
