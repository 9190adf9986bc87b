using System;
using System.Linq;
using Microsoft.Win32;
using Reason;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using Xunit;

namespace AlraVia.Tests.Engine
{
    [Collection(Sandbox.Collection)]
    public class FoundationTests
    {
        public FoundationTests()
        {
            Sandbox.Reset();
        }

        [Fact]
        public void SettingsKeepTheirValuesInTheFileAndReadBackByType()
        {
            DateTime when = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Local);
            Settings.setSetting("count", 42L);
            Settings.setSetting("flag", true);
            Settings.setSetting("epoch", StringUtils.toEPOCHTimeTime(when));
            Settings.setSetting("date", when);
            Settings.setSettingEncrypted("secret", "30");

            Assert.Contains("\"count\": \"42\"", System.IO.File.ReadAllText(Settings.SettingsFilePath));
            Assert.Equal(42, Settings.getSettingInt64("count"));
            Assert.True(Settings.getSettingBool("flag"));
            Assert.Equal(when, Settings.getSettingDateTime("epoch"));
            Assert.Equal(when, Settings.getSettingDateTime("date"));
            Assert.Equal(DateTime.MinValue, Settings.getSettingDateTime("missing"));
            Assert.NotEqual("30", Settings.getSettingString("secret"));
            Assert.Equal("30", Settings.getSettingDecrypted("secret"));

            Settings.deleteSetting("count");
            Assert.Equal("", Settings.getSettingString("count"));
        }

        [Fact]
        public void EncryptedTextOpensOnlyWithItsPassphrase()
        {
            string sealedText = StringCrypt.esc("ABCD-EFGH", StringCrypt.cm("machine-1"));

            Assert.Equal("ABCD-EFGH", StringCrypt.dsc(sealedText, StringCrypt.cm("machine-1")));
            Assert.Equal("", StringCrypt.dsc(sealedText, StringCrypt.cm("machine-2")));
            Assert.Equal("", StringCrypt.ds("not base64 !"));
        }

        [Fact]
        public void TheEngineStaysClosedUnlessGivenThisMachinesKey()
        {
            Assert.False(Manager.initialize(StringUtils.createMD5Hash("another machine")));
            Assert.False(Manager.isInitialized(false, "test"));
            Assert.True(Manager.initialize(StringUtils.createMD5Hash(Manager.UUID)));
        }

        [Fact]
        public void RegistryValuesReadBackAsTextAndMissingOnesAsEmpty()
        {
            Assert.True(RegistryUtils.SetRegistryValue(Registry.LocalMachine, "SOFTWARE\\Test", "dword", 123));

            Assert.Equal(RegistryValueKind.DWord, Registry.LocalMachine.OpenSubKey("SOFTWARE\\Test").GetValueKind("dword"));
            Assert.Equal("123", RegistryUtils.GetRegistryValue(Registry.LocalMachine, "SOFTWARE\\Test", "dword"));
            Assert.Equal("", RegistryUtils.GetRegistryValue(Registry.LocalMachine, "SOFTWARE\\Missing", "dword"));
            Assert.True(RegistryUtils.RegistryKeyExists(Registry.LocalMachine, "HKEY_LM\\SOFTWARE\\Test"));
            Assert.Empty(RegistryUtils.EnumRegistryValueNames(Registry.LocalMachine, "SOFTWARE\\Missing"));
        }

        [Fact]
        public void EventsAreKeptQueuedUntilTheServerTakesThem()
        {
            Settings.setSetting(APIManager.ServerSetting, "http://127.0.0.1:9/");
            EventLogManager.sendEventLog(new EventLogManager.EventLog("scan", "", "scan_completed", "Quick", 10, 1, 0, 0, 0, 0, 0, "1.0"), false);

            EventLogManager.EventLog queued = EventLogManager.getQueuedEventLogs().Single();
            Assert.Equal("scan_completed", queued.Category);
            Assert.Equal(10, queued.Value1);
        }

        [Fact]
        public void JsonNodesReadMissingAsNullAndWriteBackTheirChanges()
        {
            JSONUtils.JSONNode root = JSONUtils.JSON.Parse("{\"data\":\"registered\",\"list\":[{\"a\":1},{\"b\":true}],\"drop\":{}}");

            Assert.Null(root["expires"]);
            Assert.Equal("registered", root["data"].Value);
            Assert.Equal("true", root["list"][1]["b"].Value);
            Assert.Equal(2, root["list"].Childs.Count());
            root.RemoveNode("drop");
            root["list"].Remove(0);
            Assert.Equal("{\"data\":\"registered\",\"list\":[{\"b\":true}]}", root.ToString());
            Assert.Null(JSONUtils.JSON.Parse("not json"));
        }

        [Fact]
        public void CommandLinesSplitIntoProgramAndArguments()
        {
            string path;
            string arguments;
            FileSystemUtils.resolveFilePathArguments("\"C:\\Program Files\\App\\unins000.exe\" /SILENT", out path, out arguments);
            Assert.Equal("C:\\Program Files\\App\\unins000.exe", path);
            Assert.Equal("/SILENT", arguments);

            FileSystemUtils.resolveFilePathArguments("C:\\Program Files\\App\\setup.exe -uninstall -q", out path, out arguments);
            Assert.Equal("C:\\Program Files\\App\\setup.exe", path);
            Assert.Equal("-uninstall -q", arguments);
        }

        [Fact]
        public void OffWindowsNoWindowsVersionIsTooOldAndThereIsNoUac()
        {
            Assert.False(OSVersion.IsBelow(WindowsVersion.WinXP));
            Assert.True(OSVersion.IsAbove(WindowsVersion.WinXP));
            Assert.False(OSVersion.HasUac);
        }
    }
}
