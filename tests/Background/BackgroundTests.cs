using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using AlraVia.Stubs;
using AlraVia.Tests.Engine;
using Reason.rsEngine;
using Reason.rsEngine.StringLookup;
using Reason.rsEngine.Utilities;
using Xunit;
using P = AlraVia.Program;
using ConfigurationManager = AlraVia.Managers.ConfigurationManager;
using RTPSupplementManager = AlraVia.Managers.RTPSupplementManager;
using UncheckyManager = AlraVia.Managers.UncheckyManager;
using UpdateManager = AlraVia.Managers.UpdateManager;

namespace AlraVia.Tests.Background
{
    /// <summary>The protection core stand-in, started in this process on a free port.</summary>
    public sealed class ProtectionCoreFixture : IDisposable
    {
        public readonly ProtectionCore Core;

        public ProtectionCoreFixture()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Core = new ProtectionCore(port);
            Core.Start();
        }

        public void Dispose() { Core.Dispose(); }
    }

    /// <summary>
    /// The jobs beside the window: the update check and install against the API stand-in, real-time
    /// protection against the core stand-in, the RTP supplement, the silent Unchecky install and
    /// the heartbeat.
    /// </summary>
    [Collection(Sandbox.Collection)]
    public class BackgroundTests : IClassFixture<ApiServerFixture>, IClassFixture<ProtectionCoreFixture>
    {
        private readonly ApiServer server;
        private readonly ProtectionCore core;

        public BackgroundTests(ApiServerFixture api, ProtectionCoreFixture protection)
        {
            server = api.Server;
            core = protection.Core;
            Sandbox.Reset();
            Environment.SetEnvironmentVariable("TEMP", Path.Combine(Sandbox.Root, "Temp"));
            Directory.CreateDirectory(Path.Combine(Sandbox.Root, "Temp"));
            Settings.setSetting(APIManager.ServerSetting, server.Address);
            Settings.setSetting(ProtectionManagerClient.CoreSetting, core.Address);
            server.LatestVersion = "";
            lock (server.Events) server.Events.Clear();
            core.Protecting = false;
        }

        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(100))
            {
                Application.DoEvents();
                if (condition())
                    return true;
            }
            return condition();
        }

        private bool EventSent(string name, string text)
        {
            lock (server.Events)
                return server.Events.Any(e => e["name"] == name && (e["description"] + e["category"] + e["type"]).Contains(text));
        }

        [Fact]
        public void TheUpdateCheckRecordsANewerVersionOnly()
        {
            UpdateManager.CheckUpdates();
            Assert.False(UpdateManager.getUpdatesFoundForCurrent());

            server.LatestVersion = "99.0";
            UpdateManager.CheckUpdates();
            Assert.True(UpdateManager.getUpdatesFoundForCurrent());
            Assert.Equal("1", Settings.getSettingString("UPDATE_differs"));
            Assert.True(WaitFor(() => EventSent("SoftwareUpdated", "Available") && EventLogManager.getQueuedEventLogs().Count == 0, 10));
        }

        [Fact]
        public void InstallDownloadsTheUpdateAndRunsNothingWhoseSignerIsNotNamed()
        {
            server.LatestVersion = "99.0";
            UpdateManager.downloadUpdates(false, false, "");
            Assert.True(WaitFor(() => EventSent("SoftwareUpdated", "doesn't match our signature"), 20));
            Assert.True(WaitFor(() => !P.SoftwareUpdating && EventLogManager.getQueuedEventLogs().Count == 0, 10));
            Thread.Sleep(500);
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "Update.exe")));
            Assert.Equal("", Settings.getSettingString("SoftwareUpdateLastInstall"));
            Assert.False(UpdateManager.getUpdatesFoundForCurrent());
        }

        [Fact]
        public void ProtectionStartsWithALicenceAndTheTraySwitchesItAndADetectionCountsUnlessExcluded()
        {
            Assert.True(Manager.initialize(StringUtils.createMD5Hash(Manager.UUID)));
            ConfigurationManager.LicenseMode = ConfigurationManager.LicenseModes.Trial;
            frmMain window = new frmMain(frmMain.Features.Home, null, true, false);
            P.ofrmMain = window;
            ProtectionManagerClient.ProtectionEventHandler handler = P.eventHander;
            ProtectionManagerClient.ProtectionEvent += handler;
            try
            {
                window.Show();
                Application.DoEvents();
                ToolStripMenuItem menu = (ToolStripMenuItem)Field(window, "menuNotifyProtection");

                Assert.Equal(ProtectionManager.ErrorsStart.LicenseRequired, P.ActivateCoreAndProtection(false));
                Assert.False(core.Protecting);
                Reason.garraRen.SubscriptionManager.setTrialStart(false);
                Assert.Equal(ProtectionManager.ErrorsStart.Success, P.ActivateCoreAndProtection(false));
                Assert.True(core.Protecting);

                Invoke(window, "menuNotifyProtectionDisable_Click");
                Assert.True(WaitFor(() => !core.Protecting && !ProtectionManagerClient.IsActive, 10), "not disabled");
                Invoke(window, "notifyContextMenuMain_Opening");
                Assert.EndsWith("(Disabled)", menu.Text);
                Assert.Equal("off", core.Detect(Path.Combine(Sandbox.Root, "unseen.exe")));

                Invoke(window, "menuNotifyProtectionEnable_Click");
                Assert.True(WaitFor(() => core.Protecting && ProtectionManager.IsCoreRunning(), 10), "not enabled");
                Invoke(window, "notifyContextMenuMain_Opening");
                Assert.EndsWith("(Active)", menu.Text);

                core.Detect(Path.Combine(Sandbox.Root, "dropper.exe"));
                Assert.True(WaitFor(() => P.ThreatCount == 1, 10), "the detection was not counted");

                string excluded = Path.Combine(Sandbox.Root, "Tools", "keygen.exe");
                Exclusions.AddToList(new Exclusions.Exclusion(ScanManager.ScanDetectionObject.ObjectTypes.Folder, Path.GetDirectoryName(excluded)));
                core.Detect(excluded);
                Assert.True(WaitFor(() => core.Ignored.Contains(excluded), 10), "the core was not told to let the excluded file be");
                Assert.Equal(1, P.ThreatCount);
                Assert.Equal("ignored", core.Detect(excluded));
                // The tray's enable asks again every 3 seconds while protection is off.
                Thread.Sleep(3500);
            }
            finally
            {
                ProtectionManagerClient.stop();
                ProtectionManagerClient.ProtectionEvent -= handler;
                ConfigurationManager.LicenseMode = ConfigurationManager.LicenseModes.RemovalTrial;
                P.ofrmMain = null;
                window.Dispose();
            }
        }

        [Fact]
        public void AFirstSeenInstallerWaitsSuspendedForItsVerdictAndRunsOnlyWhenClean()
        {
            string clean = Sample("clean_installer.exe"), bad = Sample("bad_installer.exe");
            server.AddKnownBad(FileSystemUtils.fileSHA1(bad), "AlraVia test sample: Trojan.Dropper", "High");
            bool suspendedOnStart = true;
            ProcessManager.ProcessStartedFirstSeenNotDetectedEventHandler seen = (pid, path) =>
            {
                if (((string)path).EndsWith("_installer.exe"))
                    suspendedOnStart &= SpinWait.SpinUntil(() => State(pid) == 'T', 1000);
            };
            ConfigurationManager.EnableRTPSupplement = true;
            RTPSupplementManager.subscribe_RTPInputEventsHandlers();
            ProcessManager.ProcessStartedFirstSeenNotDetectedEvent += seen;
            core.Protecting = true;
            Process cleanRun = null, badRun = null;
            try
            {
                Assert.True(ProtectionManager.IsCoreRunning(), "the core does not protect");
                Thread.Sleep(500);
                cleanRun = Process.Start(new ProcessStartInfo(clean, "30") { UseShellExecute = false });
                badRun = Process.Start(new ProcessStartInfo(bad, "30") { UseShellExecute = false });
                Assert.True(WaitFor(() => RTPSupplementManager.isPIDlocked(badRun.Id), 30), "the installer was not suspended");
                Assert.True(WaitFor(() => !RTPSupplementManager.isPIDlocked(cleanRun.Id) && ScanObjectKnown(clean), 30), "the clean installer was not resumed");
                Assert.True(suspendedOnStart, "an installer ran before its verdict");
                Thread.Sleep(500);
                Assert.Equal('T', State(badRun.Id));
                Assert.NotEqual('T', State(cleanRun.Id));
            }
            finally
            {
                ProcessManager.ProcessStartedFirstSeenNotDetectedEvent -= seen;
                RTPSupplementManager.unsubscribe_OurPipeHandlers();
                ConfigurationManager.EnableRTPSupplement = false;
                ProtectionManagerClient.stop();
                Thread.Sleep(1000);
                foreach (Process run in new[] { cleanRun, badRun }.Where(r => r != null))
                {
                    run.Kill();
                    ProcessesUtils.resumeProcess(run.Id);
                    run.Dispose();
                }
            }
        }

        [Fact]
        public void TheSilentUncheckyInstallDownloadsFromTheAPIAndReportsWhatFails()
        {
            ConfigurationManager.EnableSilentUnchecky = true;
            try
            {
                UncheckyManager.Start();
            }
            finally
            {
                ConfigurationManager.EnableSilentUnchecky = false;
            }
            Assert.True(WaitFor(() => EventSent(Strings.Get(139024), Strings.Get(139108)), 60), "the failed run of the setup was not reported");
            Assert.Empty(Directory.GetFiles(Path.GetTempPath(), Strings.Get(138996) + "*"));
            Assert.Equal(1, Settings.getSettingInt32(Strings.Get(139342)));
            Assert.Contains("existsService", File.ReadAllText(LogManager.LogFilePath));
        }

        [Fact]
        public void AnUncheckyInstalledOnItsOwnIsLeftAloneAndToldOnce()
        {
            Registry.LocalMachine.CreateSubKey("SOFTWARE\\Unchecky").Dispose();
            Assert.False(UncheckyManager.CanManageUnchecky());
            Assert.False(UncheckyManager.CanManageUnchecky());
            Assert.Single(EventLogManager.getQueuedEventLogs(), e => e.Name == Strings.Get(116762));
        }

        [Fact]
        public void TheHeartbeatReachesTheAPI()
        {
            // One beat now and none later, so no beat reaches the tests that follow.
            HeartbeatManager.startHeartbeat(Timeout.Infinite);
            Assert.True(WaitFor(() => EventSent("Heartbeat", "") && EventLogManager.getQueuedEventLogs().Count == 0, 10));
        }

        private static string Sample(string name)
        {
            string path = Path.Combine(Sandbox.Root, "Downloads", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Copy("/bin/sleep", path, true);
            File.AppendAllText(path, name);
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path;
        }

        private static bool ScanObjectKnown(string path)
        {
            return new ScanObject(FileSystemUtils.fileSHA1(path)).ScanDetermination != ScanDetermination.NotScanned;
        }

        // The process state letter in /proc/<pid>/stat: T while stopped.
        private static char State(int pid)
        {
            string stat = File.ReadAllText("/proc/" + pid + "/stat");
            return stat[stat.LastIndexOf(')') + 2];
        }

        private static object Field(Form form, string name)
        {
            return typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Invoke(Form form, string handler)
        {
            MethodInfo method = typeof(frmMain).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            method.Invoke(form, new object[] { form, method.GetParameters()[1].ParameterType == typeof(EventArgs) ? EventArgs.Empty : new System.ComponentModel.CancelEventArgs() });
        }
    }
}
