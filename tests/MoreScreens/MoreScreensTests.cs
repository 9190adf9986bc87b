using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using AlraVia.Features;
using AlraVia.Managers;
using AlraVia.Stubs;
using Microsoft.Win32.TaskScheduler;
using Reason;
using Reason.garraRen;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using Xunit;
using P = AlraVia.Program;
using Status = Reason.garraRen.SubscriptionManager.SubscriptionStatuses;

namespace AlraVia.Tests.MoreScreens
{
    /// <summary>The subscription, settings and stats screens, opened as the program opens them.</summary>
    [Collection(Sandbox.Collection)]
    public class MoreScreensTests
    {
        public MoreScreensTests()
        {
            Sandbox.Reset();
            Manager.setProduct(Manager.Products.AlraviaMonitoring);
            Assert.True(Manager.initialize(StringUtils.createMD5Hash(Manager.UUID)));
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Invoke(object owner, string handler, EventArgs e)
        {
            owner.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new[] { owner, e });
        }

        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(50))
            {
                Application.DoEvents();
                if (condition())
                    return true;
            }
            return condition();
        }

        /// <summary>A shown form holding the screen, so its Load has run.</summary>
        private static Form Host(Control screen)
        {
            Form form = new Form { ClientSize = new System.Drawing.Size(780, 459) };
            screen.Dock = DockStyle.Fill;
            form.Controls.Add(screen);
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void TheTopNavigationHeaderLinksTrayAndHomeOpenTheirScreens()
        {
            frmMain window = new frmMain(frmMain.Features.Home, null, true, false);
            P.ofrmMain = window;
            try
            {
                window.Show();
                Application.DoEvents();
                Control panel = Field<Control>(window, "panelFeature");
                Action<frmMain.Features, Type> opened = (feature, screen) =>
                {
                    Assert.Equal(feature, window.LoadedFeature);
                    Assert.IsType(screen, panel.Controls[0]);
                };

                Invoke(panel.Controls[0], "lnkProtection_LinkClicked", new LinkLabelLinkClickedEventArgs(null));
                opened(frmMain.Features.Settings_Protection, typeof(ctlFeature_Settings));
                Invoke(window, "navStats_Click", EventArgs.Empty);
                opened(frmMain.Features.Stats, typeof(ctlFeature_Stats));
                Invoke(window, "navSettings_Click", EventArgs.Empty);
                opened(frmMain.Features.Settings, typeof(ctlFeature_Settings));
                Invoke(window, "lnkHeaderActivate_LinkClicked", new LinkLabelLinkClickedEventArgs(null));
                opened(frmMain.Features.Subscription_Activate, typeof(ctlFeature_Subscription));
                Invoke(window, "menuNotifySubscription_Click", EventArgs.Empty);
                opened(frmMain.Features.Subscription, typeof(ctlFeature_Subscription));
                foreach (int alert in new[] { 20142, 20164 })
                {
                    Invoke(window, "navHome_Click", EventArgs.Empty);
                    Field<LinkLabel>(panel.Controls[0], "lnkAlert1").Tag = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(alert);
                    Invoke(panel.Controls[0], "lnkAlert1_LinkClicked", new LinkLabelLinkClickedEventArgs(null));
                    opened(alert == 20142 ? frmMain.Features.Settings_Protection : frmMain.Features.Settings_Connections, typeof(ctlFeature_Settings));
                }
                Invoke(window, "navHome_Click", EventArgs.Empty);
                Field<LinkLabel>(panel.Controls[0], "lnkScanning").Text = LanguageManager.GetString("SettingAlert05", "SettingAlert05");
                Invoke(panel.Controls[0], "lnkScanning_LinkClicked", new LinkLabelLinkClickedEventArgs(null));
                opened(frmMain.Features.Settings_Schedules, typeof(ctlFeature_Settings));

                // Closed to the tray and opened again, the window keeps its screen.
                window.Close();
                Application.DoEvents();
                Assert.False(window.Visible);
                Invoke(window, "menuNotifyOpen_Click", EventArgs.Empty);
                Application.DoEvents();
                Assert.True(window.Visible);
                opened(frmMain.Features.Settings_Schedules, typeof(ctlFeature_Settings));
            }
            finally
            {
                P.ofrmMain = null;
                window.Dispose();
            }
        }

        /// <summary>
        /// The program started with BUY_NOW opens Subscription_Buy, which opens the purchase page.
        /// Its PATH holds no web browser opener, so no browser starts and the engine's log keeps
        /// the address that was to open.
        /// </summary>
        [Fact]
        public void BuyOpensThePurchasePageWithTheInstallsParameters()
        {
            string home = Path.Combine(Path.GetTempPath(), "alravia-buy-" + Guid.NewGuid().ToString("N"));
            string data = Path.Combine(home, ".local", "share"), log = Path.Combine(data, "AlraVia", "Logs", "engine.log");
            Directory.CreateDirectory(Path.Combine(home, "bin"));
            string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AlraVia.exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + program + "\" " + AlraviaArguments.BUY_NOW) { UseShellExecute = false };
            info.EnvironmentVariables["HOME"] = home;
            info.EnvironmentVariables["XDG_DATA_HOME"] = data;
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(home, "registry");
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["PATH"] = Path.Combine(home, "bin");
            Func<string> purchasePage = () =>
            {
                if (!File.Exists(log))
                    return null;
                using (StreamReader reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    return reader.ReadToEnd().Split('\n').Select(line => line.Split(new[] { "| start " }, StringSplitOptions.None)).Where(parts => parts.Length == 2).Select(parts => parts[1]).FirstOrDefault();
            };
            try
            {
                using (Process buy = Process.Start(info))
                {
                    try
                    {
                        Assert.True(WaitFor(() => purchasePage() != null, 60), "no page was opened");
                    }
                    finally
                    {
                        buy.Kill();
                    }
                }
                string uuid = Regex.Match(File.ReadAllText(Path.Combine(data, "AlraVia", "settings.json")), "\"UUID\": \"([^\"]+)\"").Groups[1].Value;
                string page = purchasePage();
                Assert.Contains(Properties.Resources.PurchaseLinkName, page);
                Assert.Contains(uuid, page);
                Assert.Contains(Properties.Resources.PurchaseLinkSource, page);
            }
            finally
            {
                try { Directory.Delete(home, true); } catch (IOException) { }
            }
        }

        [Fact]
        public void AMalformedCodeIsRefusedAtOnceAndAWellFormedOneByTheLicenceServerWithTheStatusUnchanged()
        {
            SubscriptionManager.setInstallDate();
            SubscriptionManager.setTrialStart(false);
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "AlraVia.sln")))
                root = Path.GetDirectoryName(root);
            ProcessStartInfo startInfo = new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "LicenseServer", "license_server.py") + "\" --port 0")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process server = Process.Start(startInfo))
            {
                ctlFeature_Subscription screen = new ctlFeature_Subscription(frmMain.Features.Subscription_Activate);
                using (Form form = Host(screen))
                {
                    try
                    {
                        Settings.setSetting("SUBSCRIPTION_SERVER", "http://127.0.0.1:" + server.StandardOutput.ReadLine().Split(':').Last() + "/");
                        TextBox code = Field<TextBox>(screen, "txtCode");
                        Label status = Field<Label>(screen, "lblStatus"), result = Field<Label>(screen, "lblResult");
                        Button activate = Field<Button>(screen, "cmdActivate");
                        string trial = status.Text;
                        Assert.StartsWith(LanguageManager.GetString("Trial_Version", "Trial version"), trial);
                        string wellFormed = Enumerable.Range(0, 10000).Select(i => "TEST" + i.ToString("D12")).First(StringCrypt.vsc);

                        foreach (string tried in new[] { wellFormed.Substring(0, 15) + (wellFormed[15] == 'Z' ? 'Y' : 'Z'), wellFormed })
                        {
                            code.Text = tried;
                            activate.PerformClick();
                            Assert.True(WaitFor(() => activate.Enabled, 30), "the activation did not end");
                            Assert.Equal(LanguageManager.GetString("Subscription_Refused", "The code is not accepted."), result.Text);
                            Assert.Equal(trial, status.Text);
                            Assert.Equal(Status.Trial, P.GetLastSubscriptionStatus());
                            Assert.Equal("", SubscriptionManager.getSubscriptionCode());
                        }
                        // The malformed code asked nothing: the server's first request is the well-formed one.
                        Assert.StartsWith("refused \"GET /subscription/" + wellFormed.Substring(0, 4) + "-", server.StandardOutput.ReadLine());
                    }
                    finally
                    {
                        server.Kill();
                    }
                }
            }
        }

        [Fact]
        public void TheDailyScanHourReachesTheTaskSchedulerAndTheProxyTheApiClient()
        {
            ctlFeature_Settings screen = new ctlFeature_Settings(frmMain.Features.Settings_Schedules);
            using (Form form = Host(screen))
            {
                CheckBox schedule = Field<CheckBox>(screen, "chkSchedule");
                ComboBox hour = Field<ComboBox>(screen, "cboHour");
                Assert.False(schedule.Checked);
                Assert.False(hour.Enabled);
                hour.SelectedIndex = 4;
                schedule.Checked = true;
                hour.SelectedIndex = 5;
                DateTime start;
                using (TaskService tasks = new TaskService())
                    start = tasks.GetTask(AutomationManager.ScheduledScanName).Definition.Triggers[0].StartBoundary;
                Assert.Equal(5, start.Hour);
                hour.SelectedIndex = 21;
                Assert.Equal(start.Minute, AutomationManager.getScheduledScanStart(AutomationManager.ScheduledScanName).Value.Minute);
                Assert.Equal(21, AutomationManager.getScheduledScanStart(AutomationManager.ScheduledScanName).Value.Hour);
                Assert.Equal(P.SCHEDULED_SCAN_ENABLED_VALUE, Settings.getSettingString(P.SETTING_SCHEDULED_SCAN_ENABLED));
                schedule.Checked = false;
                Assert.Null(AutomationManager.getScheduledScanStart(AutomationManager.ScheduledScanName));
                Assert.Equal(P.SETTING_VALUE_OFF, Settings.getSettingString(P.SETTING_SCHEDULED_SCAN_ENABLED));

                TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
                proxy.Start();
                try
                {
                    Field<RadioButton>(screen, "optProxyManual").Checked = true;
                    Field<TextBox>(screen, "txtProxy").Text = "127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port;
                    Invoke(screen, "cmdProxyApply_Click", EventArgs.Empty);
                    Settings.setSetting(APIManager.ServerSetting, "http://api.invalid:8791/");
                    bool pinged = false;
                    Thread ping = new Thread(() => pinged = APIManager.canConnectToAPI(false));
                    ping.Start();
                    Assert.True(proxy.Server.Poll(30000000, SelectMode.SelectRead), "the API client did not go through the proxy");
                    using (TcpClient client = proxy.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        Assert.StartsWith("GET http://api.invalid:8791/ping", new StreamReader(stream).ReadLine());
                        byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nOK");
                        stream.Write(answer, 0, answer.Length);
                        Assert.True(ping.Join(30000) && pinged);
                    }
                }
                finally
                {
                    proxy.Stop();
                }
            }
        }

        /// <summary>The switch against the protection core stand-in; turning it off asks first (No keeps it on).</summary>
        [Fact]
        public void TheProtectionSwitchTurnsTheCoreOnAndOnceConfirmedOff()
        {
            using (ProtectionCore core = new ProtectionCore(FreePort()))
            {
                core.Start();
                Settings.setSetting(ProtectionManagerClient.CoreSetting, core.Address);
                SubscriptionManager.setInstallDate();
                SubscriptionManager.setTrialStart(false);
                frmMain window = new frmMain(frmMain.Features.Settings_Protection, null, true, false);
                P.ofrmMain = window;
                ProtectionManagerClient.ProtectionEventHandler handler = P.eventHander;
                ProtectionManagerClient.ProtectionEvent += handler;
                DialogResult answer = DialogResult.No;
                System.Windows.Forms.Timer answering = new System.Windows.Forms.Timer { Interval = 200 };
                answering.Tick += delegate
                {
                    foreach (frmMessageBox box in Application.OpenForms.OfType<frmMessageBox>().ToList())
                        box.DialogResult = answer;
                };
                try
                {
                    window.Show();
                    Application.DoEvents();
                    CheckBox protection = Field<CheckBox>(Field<Control>(window, "panelFeature").Controls[0], "chkProtection");
                    Assert.False(protection.Checked);
                    protection.Checked = true;
                    Assert.True(core.Protecting);
                    Assert.True(protection.Checked);

                    answering.Start();
                    protection.Checked = false;
                    Assert.True(core.Protecting);
                    Assert.True(protection.Checked);
                    answer = DialogResult.Yes;
                    protection.Checked = false;
                    Assert.True(WaitFor(() => !core.Protecting && !protection.Checked, 10), "protection is still on");
                }
                finally
                {
                    answering.Dispose();
                    ProtectionManagerClient.stop();
                    ProtectionManagerClient.ProtectionEvent -= handler;
                    P.ofrmMain = null;
                    window.Dispose();
                }
            }
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public void StatsListsTheKeptScansNewestFirst()
        {
            ScanManager.ScanResultsCache.Save(new ScanManager.ScanResults(ScanManager.ScanTypes.Full, null) { ID = "20240301100000000", ScanDate = new DateTime(2024, 3, 1, 10, 0, 0), ScanCount = 1200 });
            ScanManager.ScanResults quick = new ScanManager.ScanResults(ScanManager.ScanTypes.Quick, null) { ID = "20240302100000000", ScanDate = new DateTime(2024, 3, 2, 10, 0, 0), ScanCount = 35 };
            quick.ScanDetectionObjects.Add(new ScanManager.ScanDetectionObject { DetectionName = "Trojan.Agent", DetectionObjectPath = "/tmp/x.exe" });
            ScanManager.ScanResultsCache.Save(quick);

            ctlFeature_Stats screen = new ctlFeature_Stats();
            using (Form form = Host(screen))
            {
                ListView list = Field<ListView>(screen, "listScans");
                Assert.Equal(2, list.Items.Count);
                Assert.Equal(new[] { LanguageManager.GetString("QuickScan", "Quick scan"), quick.ScanDate.ToString("g"), "35", "1" }, list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                Assert.Equal(new[] { LanguageManager.GetString("FullScan", "Full scan"), 1200.ToString("N0"), "0" }, list.Items[1].SubItems.Cast<ListViewItem.ListViewSubItem>().Where((s, i) => i != 1).Select(s => s.Text));
            }
        }
    }
}
