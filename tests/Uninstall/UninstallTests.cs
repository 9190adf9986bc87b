using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using AlraVia.Tests.Engine;
using Newtonsoft.Json;
using Xunit;

namespace AlraVia.Tests.Uninstall
{
    /// <summary>
    /// The uninstall and upgrade modes of the README's start: AlraVia.exe run under Mono on a fresh
    /// machine of its own. The product's uninstaller is a script (the UNINSTALLER setting) that notes
    /// each run; an install from a bundle (ICB) carries its BundleId in the registry. The dialog's
    /// buttons are clicked through the X server, as a user would.
    /// </summary>
    public class UninstallTests : IClassFixture<ApiServerFixture>, IClassFixture<UninstallTests.ProgramCopy>, IDisposable
    {
        /// <summary>
        /// The program in a folder of its own: its copies find and stop one another by their path,
        /// so the copies of other tests stay out of these.
        /// </summary>
        public sealed class ProgramCopy : IDisposable
        {
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "alravia-program-" + Guid.NewGuid().ToString("N"));

            public ProgramCopy()
            {
                Directory.CreateDirectory(Folder);
                foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                    File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            }

            public void Dispose()
            {
                try { Directory.Delete(Folder, true); } catch (IOException) { }
            }
        }

        private readonly string home = Path.Combine(Path.GetTempPath(), "alravia-uninstall-" + Guid.NewGuid().ToString("N"));
        private readonly string data;
        private readonly ApiServerFixture api;
        private readonly string program;

        public UninstallTests(ApiServerFixture api, ProgramCopy copy)
        {
            this.api = api;
            program = Path.Combine(copy.Folder, "AlraVia.exe");
            data = Path.Combine(home, ".local", "share");
            Directory.CreateDirectory(Path.Combine(data, "AlraVia"));
            WriteSettings(new Dictionary<string, string> { { "UNINSTALLER", Script("uninstaller") }, { "API_SERVER", api.Server.Address } });
        }

        /// <summary>A script that notes in its .ran file that it was run.</summary>
        private string Script(string name)
        {
            string path = Path.Combine(home, name + ".sh");
            File.WriteAllText(path, "#!/bin/sh\necho run >> \"" + path + ".ran\"\n");
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path;
        }

        private bool Ran(string name) { return File.Exists(Path.Combine(home, name + ".sh.ran")); }

        private string SettingsPath { get { return Path.Combine(data, "AlraVia", "settings.json"); } }

        private Dictionary<string, string> ReadSettings() { return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(SettingsPath)); }

        private void WriteSettings(Dictionary<string, string> settings) { File.WriteAllText(SettingsPath, JsonConvert.SerializeObject(settings)); }

        private void SetSetting(string name, string value)
        {
            Dictionary<string, string> settings = ReadSettings();
            settings[name] = value;
            WriteSettings(settings);
        }

        private void SetMachineValue(string key, string name, string value)
        {
            string folder = Path.Combine(new[] { home, "registry", "LocalMachine" }.Concat(key.ToLowerInvariant().Split('\\')).ToArray());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "values.xml"), "<values>\n<value name=\"" + name + "\"\ntype=\"string\">" + value + "</value>\n</values>\n");
        }

        private void MarkICB() { SetMachineValue("software\\alravia", "BundleId", "20068"); }

        private Process Start(params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + program + "\" " + string.Join(" ", args)) { UseShellExecute = false };
            info.EnvironmentVariables["HOME"] = home;
            info.EnvironmentVariables["XDG_DATA_HOME"] = data;
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(home, "registry");
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        private static void Exits(Process process)
        {
            using (process)
                Assert.True(process.WaitForExit(60000), "the program did not exit");
        }

        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(250))
                if (condition())
                    return true;
            return condition();
        }

        /// <summary>The programs started with this test's home, by id, with their command lines.</summary>
        private Dictionary<int, string> Copies()
        {
            Dictionary<int, string> copies = new Dictionary<int, string>();
            foreach (string folder in Directory.GetDirectories("/proc"))
            {
                int pid;
                if (!int.TryParse(Path.GetFileName(folder), out pid))
                    continue;
                try
                {
                    if (File.ReadAllText(Path.Combine(folder, "environ")).Split('\0').Contains("HOME=" + home))
                        copies[pid] = File.ReadAllText(Path.Combine(folder, "cmdline")).Replace('\0', ' ');
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                }
            }
            return copies;
        }

        private void KillCopies()
        {
            foreach (int pid in Copies().Keys)
                try { Process.GetProcessById(pid).Kill(); } catch (Exception ex) when (ex is ArgumentException || ex is InvalidOperationException) { }
            WaitFor(() => Copies().Count == 0, 10);
        }

        private bool Relaunched(string argument)
        {
            return WaitFor(() => Copies().Values.Any(line => line.Contains("AlraVia.exe") && line.Contains(argument)), 60);
        }

        [Fact]
        public void UninstallFromTheUIStartsTheUninstallerAndExits()
        {
            Exits(Start("/uninstallfromui"));
            Assert.True(WaitFor(() => Ran("uninstaller"), 10));
        }

        [Fact]
        public void UpgradeFromTheUIRemovesTheScansAndMenusSendsItsEventAndExits()
        {
            string task = Path.Combine(data, "TaskScheduler", "Tasks", "AlraVia Scheduled Scan.xml");
            string menu = Path.Combine(home, ".mono", "registry", "CurrentUser", "software", "classes", "directory", "shell", "alravia");
            using (Process first = Start())
            {
                Assert.True(WaitFor(() => File.Exists(task) && Directory.Exists(menu), 60), "the first run made no scan task or menu");
                first.Kill();
                first.WaitForExit();
            }
            SetMachineValue("software\\microsoft\\windows\\currentversion\\uninstall\\unchecky", "UninstallString", Script("unchecky"));

            Exits(Start("/upgradefromui"));

            Assert.False(File.Exists(task));
            Assert.False(Directory.Exists(menu));
            lock (api.Server.Events)
                Assert.Contains(api.Server.Events, e => e["name"] == "upgrade" && e["category"] == "StartUpgrade");
            Assert.True(WaitFor(() => Ran("uninstaller") && Ran("unchecky"), 10), "the uninstallers did not run");
        }

        [Fact]
        public void LateUninstallOffersAScanFirstOnceAndKeepScanningRelaunchesIntoAScan()
        {
            MarkICB();
            Process late = Start("/uninstalllate");
            X11.Click("Scan first");
            Exits(late);

            Assert.True(Relaunched("/scannow"), "no scan was started");
            Assert.False(Ran("uninstaller"));
            KillCopies();
            string offered = ReadSettings()["POST_UNINSTALL_REPORT_PRE"];

            Exits(Start("/uninstalllate"));
            Assert.True(WaitFor(() => Ran("uninstaller"), 10), "the second time the uninstaller did not start");
            Assert.Equal(offered, ReadSettings()["POST_UNINSTALL_REPORT_PRE"]);
        }

        [Fact]
        public void LateUninstallsUninstallChoiceStartsTheUninstaller()
        {
            MarkICB();
            Process late = Start("/uninstalllate");
            X11.Click("Uninstall");
            Exits(late);
            Assert.True(WaitFor(() => Ran("uninstaller"), 10));
            Assert.Empty(Copies());
            Assert.True(ReadSettings().ContainsKey("POST_UNINSTALL_REPORT_PRE"), "the offer was not recorded as made");
        }

        [Fact]
        public void LateUninstallAfterDetectionsOpensTheReportAndRelaunchesToSubscribe()
        {
            MarkICB();
            SetSetting("LAST_REPORTED_INFECTIONS", DateTime.Now.Ticks.ToString());
            Process late = Start("/uninstalllate");
            X11.Click("Scan first");
            Exits(late);

            Assert.True(Relaunched("/subscribenow"), "the subscription page was not opened");
            Assert.False(Ran("uninstaller"));
            KillCopies();
            Assert.Equal("POST_UNINSTALL_REPORT_", ReadSettings()["RUN_POST_SCAN"]);
            Assert.Contains("page=postscanreport&from=postscanreport", File.ReadAllText(Path.Combine(data, "AlraVia", "Logs", "engine.log")));
        }

        [Fact]
        public void PostScanUninstallShowsTheProgramWhileTheOfferAppliesElseStartsTheUninstaller()
        {
            MarkICB();
            Exits(Start("/uninstallpostscan"));
            Assert.True(Relaunched("/showToUser"), "the program was not shown");
            Assert.False(Ran("uninstaller"));
            KillCopies();

            SetSetting("POST_UNINSTALL_REPORT_PRE", DateTime.Now.Ticks.ToString());
            Exits(Start("/uninstallpostscan"));
            Assert.True(WaitFor(() => Ran("uninstaller"), 10));
        }

        public void Dispose()
        {
            KillCopies();
            try { Directory.Delete(home, true); } catch (IOException) { }
        }

        /// <summary>Clicks a window by its name on the X server of DISPLAY: a press and a release of the left button.</summary>
        private static class X11
        {
            [StructLayout(LayoutKind.Sequential, Size = 192)]
            private struct XButtonEvent
            {
                public int type;
                public IntPtr serial;
                public int send_event;
                public IntPtr display, window, root, subwindow, time;
                public int x, y, x_root, y_root;
                public uint state, button;
                public int same_screen;
            }

            [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
            [DllImport("libX11.so.6")] private static extern IntPtr XDefaultRootWindow(IntPtr display);
            [DllImport("libX11.so.6")] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
            [DllImport("libX11.so.6")] private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
            [DllImport("libX11.so.6")] private static extern int XFree(IntPtr data);
            [DllImport("libX11.so.6")] private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XButtonEvent e);
            [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);

            /// <summary>The client area of the window so named: the first child of a control's named window.</summary>
            private static IntPtr Find(IntPtr display, IntPtr window, string name)
            {
                IntPtr text, root, parent, children;
                int count;
                bool named = false;
                if (XFetchName(display, window, out text) != 0 && text != IntPtr.Zero)
                {
                    named = Marshal.PtrToStringAnsi(text) == name;
                    XFree(text);
                }
                if (XQueryTree(display, window, out root, out parent, out children, out count) == 0)
                    return IntPtr.Zero;
                try
                {
                    if (named)
                        return count > 0 ? Marshal.ReadIntPtr(children) : window;
                    for (int i = 0; i < count; i++)
                    {
                        IntPtr match = Find(display, Marshal.ReadIntPtr(children, i * IntPtr.Size), name);
                        if (match != IntPtr.Zero)
                            return match;
                    }
                    return IntPtr.Zero;
                }
                finally
                {
                    if (children != IntPtr.Zero)
                        XFree(children);
                }
            }

            internal static void Click(string name)
            {
                IntPtr display = XOpenDisplay(IntPtr.Zero);
                Assert.True(display != IntPtr.Zero, "no X display");
                try
                {
                    IntPtr window = IntPtr.Zero;
                    Assert.True(WaitFor(() => (window = Find(display, XDefaultRootWindow(display), name)) != IntPtr.Zero, 60), "no window " + name);
                    Thread.Sleep(1000);
                    XButtonEvent click = new XButtonEvent { type = 4, display = display, window = window, root = XDefaultRootWindow(display), x = 5, y = 5, button = 1, same_screen = 1 };
                    XSendEvent(display, window, true, (IntPtr)(1 << 2), ref click);
                    click.type = 5;
                    click.state = 1 << 8;
                    XSendEvent(display, window, true, (IntPtr)(1 << 3), ref click);
                    XCloseDisplay(display);
                    display = IntPtr.Zero;
                }
                finally
                {
                    if (display != IntPtr.Zero)
                        XCloseDisplay(display);
                }
            }
        }
    }
}
