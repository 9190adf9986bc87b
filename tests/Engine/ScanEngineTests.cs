using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AlraVia.Stubs;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using Xunit;
using static Reason.rsEngine.ScanManager;
using static Reason.rsEngine.ScanManager.Quarantine;
using Risks = Reason.rsEngine.ScanObject.Risks;

namespace AlraVia.Tests.Engine
{
    /// <summary>The API stand-in, started in this process on a free port.</summary>
    public sealed class ApiServerFixture : IDisposable
    {
        public readonly ApiServer Server;

        public ApiServerFixture()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new ApiServer(port);
            Server.Start();
        }

        public void Dispose() { Server.Dispose(); }
    }

    /// <summary>
    /// Scans of a home folder laid out as a new user's: two downloads and a start-up program the
    /// API stand-in knows as bad (known_bad.txt), a program a path signature names
    /// (signatures.txt), a Firefox search engine a URL signature names, and clean files.
    /// </summary>
    [Collection(Sandbox.Collection)]
    public class ScanEngineTests : IClassFixture<ApiServerFixture>
    {
        private const string Trojan = "AlraVia test sample: Trojan.Agent", Adware = "AlraVia test sample: Adware.Bundler";
        private readonly string home, downloads, startup, signed, clean;
        private readonly ApiServer server;

        public ScanEngineTests(ApiServerFixture fixture)
        {
            server = fixture.Server;
            Sandbox.Reset();
            home = Sandbox.Root;
            Environment.SetEnvironmentVariable("USERPROFILE", home);
            Assert.True(Manager.initialize(StringUtils.createMD5Hash(Manager.UUID)));
            Settings.setSetting(APIManager.ServerSetting, server.Address);
            string temp = Path.Combine(Sandbox.Root, "AppData", "Local", "Temp");
            Environment.SetEnvironmentVariable("TEMP", temp);
            string localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            downloads = write(Path.Combine(home, "Downloads", "free_player_setup.exe"), Trojan);
            startup = write(Path.Combine(appData, "Microsoft", "Windows", "Start Menu", "Programs", "Startup", "updater.exe"), Adware);
            signed = write(Path.Combine(localData, "QuickSearchBar", "qsbupdate.exe"), "a program of its own");
            clean = write(Path.Combine(home, "Downloads", "editor.exe"), "a clean program");
            write(Path.Combine(home, "Downloads", "notes.txt"), Trojan);
            write(Path.Combine(temp, "installer.tmp.exe"), "another clean program");
            write(Path.Combine(appData, "Mozilla", "Firefox", "profiles.ini"), "[Profile0]\nName=default\nIsRelative=1\nPath=Profiles/x1.default\nDefault=1\n");
            write(Path.Combine(appData, "Mozilla", "Firefox", "Profiles", "x1.default", "search.json"), "{\"engines\":[{\"_name\":\"Quick Search\",\"_urls\":[{\"_url\":\"http://search.quicksearchbar.example/?q={searchTerms}\"}]}]}");
        }

        private static string write(string path, string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }

        private static List<string> found(ScanResults results)
        {
            return results.ScanDetectionObjects.Select(d => (d is ScanDetectionObject.DetectionBrowserObject ? ((ScanDetectionObject.DetectionBrowserObject)d).BrowserName : Path.GetFileName(d.DetectionObjectPath))
                + "=" + d.DetectionName + "/" + d.Risk).OrderBy(d => d).ToList();
        }

        [Fact]
        public void QuickScanReportsExactlyTheBadFilesAndTheyStayTheLastScan()
        {
            ScanResults results = ScanManager.scan(ScanTypes.QuickScan, null, false);

            Assert.Equal(new[] { "free_player_setup.exe=Trojan.Agent.Sample/" + Risks.Critical, "Mozilla Firefox=QuickSearch/" + Risks.Risky,
                "qsbupdate.exe=PUP.QuickSearchBar/" + Risks.Medium, "updater.exe=Adware.Bundler.Sample/" + Risks.High }, found(results));
            Assert.Equal(ScanErrors.None, results.Error);
            Assert.Contains(server.ScannedHashes, h => h == FileSystemUtils.fileSHA1(clean));
            Assert.Equal(4, ScanManager.getThreatCount());

            // After a restart the program reads the results back from the cache.
            ScanManager.currentScanResults = null;
            DateTime date;
            Assert.Equal(results.ID, ScanResults.getLastScanResultsID(out date));
            Assert.Equal(ScanTypes.Quick, ScanResults.getLastScanType());
            Assert.Equal(found(results), found(ScanResultsCache.Load(ScanResultsCache.GetCachedResultsFile(), false)));
            Assert.Equal(4, ScanResultsCache.getUnhandledDetectionsCount());
        }

        [Fact]
        public void AQuickScanKnowsASpecialFolderByItsWholeName()
        {
            // An AppData folder is listed when it holds the marker file named after the folder
            // (placeholder 236916); a dot in the folder's name is part of that name.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "app.v2");
            write(Path.Combine(folder, "app.v2236916"), "marker");
            Dictionary<string, FileObject> all = new Dictionary<string, FileObject>();
            float progress = 0;
            int scanned = 0;
            System.Text.StringBuilder log = new System.Text.StringBuilder();
            Assert.Contains(folder.ToLower(), FileScanManager.aquireAllFileObjects_SpecialPaths(ref all, ref progress, 55, false, ref log, ScanTypes.Quick, false, ref scanned).Keys);
        }

        [Fact]
        public void AQuickScanAsksAgainAboutAFileWhoseSafeVerdictHasExpired()
        {
            // A program in a special AppData folder was rated safe eight days ago (verdicts are
            // kept seven days); the cloud now knows it as bad.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "app.v2");
            write(Path.Combine(folder, "app.v2236916"), "marker");
            string tool = write(Path.Combine(folder, "tool.exe"), Trojan);
            write(ScanManager.getDataPath("scancache.txt"), FileSystemUtils.fileSHA1(tool) + "|0|Clean||" + DateTime.Now.AddDays(-8).Ticks + "\n");

            Assert.Contains("tool.exe=Trojan.Agent.Sample/" + Risks.Critical, found(ScanManager.scan(ScanTypes.Quick, null, false)));
        }

        [Fact]
        public void AFullScansProcessPassGoesOnWithAProgramTheFolderPassHasListed()
        {
            // The folder pass lists a program that is running; the process pass still takes the
            // process on (and reports it) instead of failing on the listed file.
            string program = write(Path.Combine(home, "Programs", "sleeper.exe"), "");
            File.Copy("/bin/sleep", program, true);
            Dictionary<string, FileObject> all = new Dictionary<string, FileObject>();
            float progress = 0;
            int scanned = 0;
            System.Text.StringBuilder log = new System.Text.StringBuilder();
            List<string> messages = new List<string>();
            FileScanManager.bulkScanProgressHandler = (percent, message) => messages.Add(message);
            using (System.Diagnostics.Process sleeper = System.Diagnostics.Process.Start(program, "30"))
            {
                try
                {
                    FileScanManager.aquireAllFileObjects_Folder(Path.GetDirectoryName(program), false, ref all, ref progress, 40, SearchOption.AllDirectories, false, ref log, false, false, ref scanned);
                    FileScanManager.aquireAllFileObjects_Processes(ref all, ref progress, 60, false, ref log, false, ref scanned);
                }
                finally
                {
                    FileScanManager.bulkScanProgressHandler = null;
                    sleeper.Kill();
                }
            }
            Assert.Contains(program.ToLower(), all.Keys);
            Assert.Contains(messages, m => m.StartsWith("Scanning 'sleeper"));
        }

        [Fact]
        public void CustomScanOfAFolderReportsItsBadFilesOnly()
        {
            // A file that can't be read (here a link to nothing) has no checksum to ask the cloud
            // about, and is no sign that the cloud is down.
            System.Diagnostics.Process.Start("ln", "-s " + Path.Combine(home, "gone") + " " + Path.Combine(home, "Downloads", "unreadable.exe")).WaitForExit();
            ScanResults results = ScanManager.scan(ScanTypes.LocationScan, new List<string> { home }, false);

            // A custom scan looks at every file, so the bad text file is found too.
            Assert.Equal(new[] { "free_player_setup.exe=Trojan.Agent.Sample/" + Risks.Critical, "notes.txt=Trojan.Agent.Sample/" + Risks.Critical,
                "qsbupdate.exe=PUP.QuickSearchBar/" + Risks.Medium, "updater.exe=Adware.Bundler.Sample/" + Risks.High }, found(results));
            Assert.Equal(ScanTypes.Custom, results.ScanType);
            Assert.Equal(ScanErrors.None, results.Error);
        }

        [Fact]
        public void AQuarantinedDetectionLeavesItsFolderIsListedAndCanBeRestored()
        {
            ScanResults results = ScanManager.scan(ScanTypes.Quick, null, false);
            List<QuarantineDetails> details = new List<QuarantineDetails>();
            QuarantineDetailEventHandler handler = (detail, detection, message) => details.Add(detail);
            QuarantineManager.QuarantineDetailEvent += handler;
            try
            {
                QuarantineResults quarantined = QuarantineManager.quarantineObjects(results.ScanDetectionObjects.FindAll(d => d.DetectionObjectPath == downloads), false);
                Assert.Single(quarantined.SuccessScanDetectionObjects);
            }
            finally
            {
                QuarantineManager.QuarantineDetailEvent -= handler;
            }

            Assert.Equal(QuarantineDetails.Quarantined, details.Single());
            Assert.False(File.Exists(downloads));
            QuarantineItem item = Quarantine.getQuarantinedItems().Single();
            Assert.Equal(downloads, item.OriginalPath);
            Assert.Equal("Trojan.Agent.Sample", item.DetectionName);
            Assert.Equal(3, ScanResultsCache.getUnhandledDetectionsCount());

            Assert.True(Quarantine.restore(item.ID));
            Assert.Equal(Trojan, File.ReadAllText(downloads));
            Assert.Empty(Quarantine.getQuarantinedItems());
        }

        [Fact]
        public void AnExcludedPathIsNotReportedByTheNextScan()
        {
            ScanResults first = ScanManager.scan(ScanTypes.Quick, null, false);
            Exclusions.AddToList(new Exclusions.Exclusion(ScanDetectionObject.ObjectTypes.Browser, first.ScanDetectionObjects.Single(d => d.ObjectType == ScanDetectionObject.ObjectTypes.Browser).DetectionObjectPath));
            Exclusions.AddToList(new Exclusions.Exclusion(ScanDetectionObject.ObjectTypes.File, startup));
            Exclusions.AddToList(new Exclusions.Exclusion(ScanDetectionObject.ObjectTypes.Folder, Path.GetDirectoryName(signed)));

            ScanResults next = ScanManager.scan(ScanTypes.Quick, null, false);

            Assert.Equal(new[] { "free_player_setup.exe=Trojan.Agent.Sample/" + Risks.Critical }, found(next));
        }

        [Fact]
        public void WithoutTheCloudOnlySignatureDetectionsAreReportedAndTheScanSaysSo()
        {
            Settings.setSetting(APIManager.ServerSetting, "http://127.0.0.1:1/");
            List<ScanErrors> errors = new List<ScanErrors>();
            ScanErrorEventHandler handler = (error, message, show) => errors.Add(error);
            ScanManager.ScanErrorEvent += handler;
            try
            {
                ScanResults results = ScanManager.scan(ScanTypes.Quick, null, false);

                Assert.Equal(new[] { "Mozilla Firefox=QuickSearch/" + Risks.Risky, "qsbupdate.exe=PUP.QuickSearchBar/" + Risks.Medium }, found(results));
                Assert.Equal(ScanErrors.CloudUnavailable, results.Error);
                Assert.Contains(ScanErrors.CloudUnavailable, errors);
            }
            finally
            {
                ScanManager.ScanErrorEvent -= handler;
            }
        }
    
        [Fact]
        public void TheEngineServiceAnswersTheClientsFileDrops()
        {
            string folder = Path.Combine(Sandbox.Root, "EngineService");
            Settings.setSetting("ENGINE_SERVICE_FOLDER", folder);
            Manager.GE_SETUP = true;
            try
            {
                Assert.False(EngineServiceManager.isEngineServiceIninitialized());
                using (EngineService service = new EngineService(folder))
                {
                    Assert.True(EngineServiceManager.isEngineServiceIninitialized());
                    Assert.True(EngineServiceManager.CommunicationClientManager.IsActive);
                    EngineServiceManager.CommunicationClientManager.stop(true);
                    Assert.True(service.Stopped.WaitOne(5000));
                    Assert.False(EngineServiceManager.CommunicationClientManager.IsActive);
                }
            }
            finally
            {
                Manager.GE_SETUP = false;
                EngineServiceManager.CommunicationClientManager.stop(false);
            }
        }

        [Fact]
        public void PEHeaderReadsAProgramsImportsAndTellsOtherFilesApart()
        {
            PEHeader program = new PEHeader(typeof(ApiServer).Assembly.Location, true, true, true, true);
            PEHeader text = new PEHeader(clean, true, true, true, true);

            Assert.True(program.IsPE);
            Assert.Equal("f34d5f2d4577ed6d9ceec516c1f5a744", program.ImpHash);
            Assert.Contains(program.SectionMD5s.Keys, name => name.StartsWith(".text"));
            Assert.InRange(program.FileEntropy, 0.1, 8.0);
            Assert.False(text.IsPE);
        }

        [Fact]
        public void TheApiClientRegistersAndHandsQueuedEventsAndTheWhitelistOver()
        {
            File.WriteAllText(Path.Combine(server.Folder, "whitelist.txt"), FileSystemUtils.fileSHA1(clean) + "\n");
            try
            {
                Assert.True(APIManager.registerUser(true));
                EventLogManager.sendEventLog(new EventLogManager.EventLog("scan", "", "scan_completed", "Quick", 10, 1, 0, 0, 0, 0, 0, "1.0"), false);
                Assert.True(APIManager.updateWhitelist());
            }
            finally
            {
                File.Delete(Path.Combine(server.Folder, "whitelist.txt"));
            }

            Assert.Contains(server.Registrations, r => r["uuid"] == Manager.UUID);
            Assert.Contains(server.Events, e => e["category"] == "scan_completed" && e["value1"] == "10");
            Assert.Empty(EventLogManager.getQueuedEventLogs());
            Assert.True(new FileObject(clean).IsSafe());
        }
    }
}
