using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using Reason;
using Reason.garraRen;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using Xunit;
using Status = Reason.garraRen.SubscriptionManager.SubscriptionStatuses;

namespace AlraVia.Tests.Engine
{
    [Collection(Sandbox.Collection)]
    public class SubscriptionManagerTests : IDisposable
    {
        public SubscriptionManagerTests()
        {
            Sandbox.Reset();
            Manager.setProduct(Manager.Products.AlraviaMonitoring);
            Assert.True(Manager.initialize(StringUtils.createMD5Hash(Manager.UUID)));
        }

        public void Dispose()
        {
            Manager.initialize(StringUtils.createMD5Hash(Manager.UUID));
        }

        /// <summary>What Program.Main does for the subscription on every start.</summary>
        private static void startProgram()
        {
            SubscriptionManager.setInstallDate();
            SubscriptionManager.setTrialStart(false);
        }

        /// <summary>Moves the trial marker (seconds since 1985-10-26 UTC, a DWORD) to days ago.</summary>
        private static void trialStartedDaysAgo(double days)
        {
            TimeSpan start = DateTime.UtcNow.AddDays(-days).Subtract(new DateTime(1985, 10, 26));
            Assert.True(RegistryUtils.SetRegistryValue(Registry.LocalMachine, "SOFTWARE\\DranoVel", SubscriptionManager.ProductValueString, (int)start.TotalSeconds));
        }

        /// <summary>A code of the right form, found by trying candidates against the checksum.</summary>
        private static string wellFormedCode()
        {
            return Enumerable.Range(0, 10000).Select(i => "TEST" + i.ToString("D12")).First(StringCrypt.vsc);
        }

        private static void useServer(int port)
        {
            Settings.setSetting("SUBSCRIPTION_SERVER", "http://127.0.0.1:" + port + "/");
        }

        private static int closedPort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void TrialRunsFromAFreshInstallAndExpiresOnlyPastItsDays()
        {
            Assert.Equal(Status.None, SubscriptionManager.getSubscriptionStatus());

            startProgram();
            Assert.Equal(Status.Trial, SubscriptionManager.getSubscriptionStatus());
            Assert.Equal(14, SubscriptionManager.getTrialDaysRemaining());
            Assert.Equal(0, SubscriptionManager.getDaysInstalled());

            trialStartedDaysAgo(3);
            Assert.Equal(11, SubscriptionManager.getTrialDaysRemaining());
            trialStartedDaysAgo(13.9);
            Assert.Equal(Status.Trial, SubscriptionManager.getSubscriptionStatus());
            Assert.False(SubscriptionManager.isExpired());

            trialStartedDaysAgo(14.1);
            startProgram();
            Assert.Equal(Status.TrialExpired, SubscriptionManager.getSubscriptionStatus());
            Assert.True(SubscriptionManager.isExpired());
        }

        [Fact]
        public void AnUninitialisedEngineCountsTheTrialAsExpired()
        {
            startProgram();
            Manager.initialize("not this machine's key");

            Assert.Equal(Status.TrialExpired, SubscriptionManager.getSubscriptionStatus());
            Assert.True(SubscriptionManager.isExpired());
        }

        [Fact]
        public void TrialLengthComesFromItsSettingUpTo359Days()
        {
            SubscriptionManager.setTrialDays(30);
            Assert.Equal(30, SubscriptionManager.getTrialDays());

            Settings.setSettingEncrypted("Trial_PeriodDays", "500");
            Assert.Equal(14, SubscriptionManager.getTrialDays());
        }

        [Fact]
        public void ActivationFallsBackToTheInstallDate()
        {
            DateTime installed = DateTime.Now.AddDays(-5);
            Settings.setSetting("SL_INSTALL_DATE", StringUtils.toEPOCHTimeTime(installed));

            Assert.Equal(installed, SubscriptionManager.getSubscriptionActivation(), TimeSpan.FromSeconds(1));
        }

        [Fact]
        public void CodesOfTheWrongFormOrChecksumAreRefusedBeforeAnyRequest()
        {
            startProgram();
            useServer(closedPort()); // a request would fail there and be taken for the offline grace
            string good = wellFormedCode();
            string badChecksum = good.Substring(0, 15) + (good[15] == 'Z' ? 'Y' : 'Z');

            foreach (string code in new[] { "ABC", "AAA11-AAAA2-AA333", badChecksum, "TEST-0000-0000-00!!" })
            {
                bool connectionError;
                Assert.Equal(Status.Trial, SubscriptionManager.validateSubscription(code, out connectionError, false));
                Assert.False(connectionError);
            }
            Assert.Equal("", SubscriptionManager.getSubscriptionCode());
        }

        [Fact]
        public void AWellFormedCodeIsRefusedByTheLicenceServerAndNothingChanges()
        {
            startProgram();
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "AlraVia.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            ProcessStartInfo startInfo = new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "LicenseServer", "license_server.py") + "\" --port 0")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process server = Process.Start(startInfo))
            {
                try
                {
                    useServer(int.Parse(server.StandardOutput.ReadLine().Split(':').Last()));
                    string code = wellFormedCode();

                    foreach (bool oldAPI in new[] { false, true })
                    {
                        bool connectionError;
                        Assert.Equal(Status.Trial, SubscriptionManager.validateSubscription(code, out connectionError, oldAPI));
                        Assert.False(connectionError);
                        Assert.Equal("", SubscriptionManager.getSubscriptionCode());
                    }
                    Assert.StartsWith("refused \"GET /subscription/" + code.Substring(0, 4) + "-", server.StandardOutput.ReadLine());
                }
                finally
                {
                    server.Kill();
                }
            }
        }

        [Fact]
        public void OnlyRegisteredAndARunningTrialAreEntitledUnderEveryStatusName()
        {
            string[] entitled = Enum.GetNames(typeof(Status))
                .Where(name => { Status s = (Status)Enum.Parse(typeof(Status), name); return s == Status.Registered || s == Status.Trial; })
                .OrderBy(name => name, StringComparer.Ordinal).ToArray();

            Assert.Equal(new[] { "Active", "DemoActive", "Registered", "SubscriptionActive", "Trial", "trial", "verified" }, entitled);
        }
    }
}
