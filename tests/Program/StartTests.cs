using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace AlraVia.Tests.Program
{
    /// <summary>
    /// The README's start: AlraVia.exe run under Mono, each test on a fresh machine of its own
    /// (its own HOME and registry), as a new user would start it.
    /// </summary>
    public class StartTests : IDisposable
    {
        private readonly string home = Path.Combine(Path.GetTempPath(), "alravia-start-" + Guid.NewGuid().ToString("N"));
        private readonly string data;

        public StartTests()
        {
            data = Path.Combine(home, ".local", "share");
        }

        private Process Start(params string[] args)
        {
            string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AlraVia.exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + program + "\" " + string.Join(" ", args)) { UseShellExecute = false };
            info.EnvironmentVariables["HOME"] = home;
            info.EnvironmentVariables["XDG_DATA_HOME"] = data;
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(home, "registry");
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(250))
                if (condition())
                    return true;
            return condition();
        }

        private string Settings { get { return Path.Combine(data, "AlraVia", "settings.json"); } }

        [Fact]
        public void FirstRunRecordsTheInstallAndRegistersTheDailyScan()
        {
            using (Process first = Start())
            {
                string task = Path.Combine(data, "TaskScheduler", "Tasks", "AlraVia Scheduled Scan.xml");
                Assert.True(WaitFor(() => File.Exists(task) && File.Exists(Settings) && File.ReadAllText(Settings).Contains("LAST_START"), 60), "the first run did not finish");
                Assert.False(first.HasExited);

                string settings = File.ReadAllText(Settings);
                Assert.Contains("\"FIRST_RUN_DONE\": \"1\"", settings);
                Assert.Contains("SL_INSTALL_DATE", settings);
                Assert.True(Directory.Exists(Path.Combine(home, "registry", "LocalMachine", "software", "dranovel")), "no trial start");
                string definition = File.ReadAllText(task);
                Assert.Contains("DailyTrigger", definition);
                Assert.Contains("Arguments=\"/scheduledscan\"", definition);
                Assert.True(File.Exists(Path.Combine(home, ".mono", "registry", "CurrentUser", "software", "classes", "directory", "shell", "alravia", "command", "values.xml")), "no folder context menu");

                first.Kill();
            }
        }

        [Fact]
        public void ASecondStartHandsItsCommandToTheRunningCopyAndExits()
        {
            using (Process first = Start())
            {
                Assert.True(WaitFor(() => File.Exists(Settings) && File.ReadAllText(Settings).Contains("LAST_START"), 60), "the first copy did not start");
                Thread.Sleep(2000);
                using (Process second = Start("/show=" + home))
                {
                    Assert.True(second.WaitForExit(60000), "the second copy kept running");
                }
                string handedOver = Path.Combine(data, "AlraVia", "explorer.lock");
                Assert.True(WaitFor(() => !File.Exists(handedOver), 10), "the running copy did not take the command");
                Assert.False(first.HasExited);
                first.Kill();
            }
        }

        public void Dispose()
        {
            try { Directory.Delete(home, true); } catch (IOException) { }
        }
    }
}
