using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlraVia.CommonControls;
using AlraVia.Features;
using AlraVia.Managers;
using Microsoft.Win32;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using Xunit;
using static Reason.rsEngine.Utilities.WebBrowserUtils;

namespace AlraVia.Tests.Browsers
{
    /// <summary>
    /// The Browsers screen over the four browsers laid out under the sandbox home as a new user
    /// has them, each with entries that the shipped signatures name (the keys as the program
    /// names them, placeholders included). Each Browser control is driven through its own code:
    /// its Load runs the scan, its Remove button the removal.
    /// </summary>
    [Collection(Sandbox.Collection)]
    public class BrowsersScreenTests
    {
        const string IEMain = @"Software\Microsoft\Internet Explorer\Main";
        const string IEScopes = @"Software\Microsoft\Internet Explorer\SearchScopes\";
        const string EdgeStorage = @"Software\Classes\Local Settings\Software\Microsoft\Windows\CurrentVersion\AppContainer\Storage\microsoft.microsoftedge_8wekyb3d8bbwe\MicrosoftEdge";
        const string BingScope = "{0633EE93-D776-472f-A0FF-E1416B8B2E3A}";
        const string HijackScope = "{11111111-2222-3333-4444-555555555555}";
        const string CouponStart = "http://startpage.couponprinter.example/";
        const string QuickSearch = "http://search.quicksearchbar.example/?q={searchTerms}";
        const string WinSearch = "http://find.winsearchtools.example/?q={searchTerms}";
        const string QuickTab = "http://search.quicksearchbar.example/tab";
        const string ExtensionTab = "chrome-extension://abcdefghijklmnop/newtab.html";

        static readonly string LocalData = Path.Combine(Sandbox.Root, ".local", "share");
        static readonly string ChromePreferences = LocalData + Reason.rsEngine.StringLookup.Strings.Get(120564);
        static readonly string Extension = Path.Combine(LocalData, "Google", "Chrome", "User Data", "Default", "Extensions", "abcdefghijklmnop");
        static readonly string Mozilla = Path.Combine(Sandbox.Root, ".config", "Mozilla");
        static readonly string Profile = Path.Combine(Mozilla, "Firefox", "Profiles", "k2x8.default-release");

        public BrowsersScreenTests()
        {
            Sandbox.Reset();
            Manager.initialize(StringUtils.createMD5Hash(Manager.UUID));
            if (Directory.Exists(Mozilla)) { Directory.Delete(Mozilla, true); }
            Set(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\IEXPLORE.EXE", "", @"C:\Program Files\Internet Explorer\iexplore.exe");
            Set(Registry.CurrentUser, IEMain, "Start Page", "http://go.microsoft.com/fwlink/p/?LinkId=255141");
            Set(Registry.CurrentUser, IEMain, "Secondary Start Pages", new[] { CouponStart, "http://www.msn.com/" });
            Set(Registry.CurrentUser, IEScopes, "DefaultScope", HijackScope);
            Set(Registry.CurrentUser, IEScopes + BingScope, "DisplayName", "Bing");
            Set(Registry.CurrentUser, IEScopes + BingScope, "URL", "http://www.bing.com/search?q={searchTerms}&FORM=IE8SRC");
            Set(Registry.CurrentUser, IEScopes + HijackScope, "DisplayName", "Quick Search");
            Set(Registry.CurrentUser, IEScopes + HijackScope, "URL", QuickSearch);
            Set(Registry.CurrentUser, @"Software\Microsoft\Internet Explorer\AboutURLs", "Tabs", CouponStart + "tab");
            Set(Registry.CurrentUser, EdgeStorage + @"\Main", "HomeButtonPage", CouponStart + "edge");
            Set(Registry.CurrentUser, EdgeStorage + @"\SearchScopes", "DefaultScope", HijackScope);
            Set(Registry.CurrentUser, EdgeStorage + @"\SearchScopes\" + HijackScope, "DisplayName", "Win Search");
            Set(Registry.CurrentUser, EdgeStorage + @"\SearchScopes\" + HijackScope, "URL", WinSearch);
            Write(ChromePreferences, "{\"homepage\":\"" + CouponStart + "chrome\",\"session\":{\"restore_on_startup\":4,\"startup_urls\":[\"https://www.google.com/\"]}," +
                "\"420338\":{\"420398\":{\"421504\":\"Google\",\"3610\":\"{google:baseURL}search?q={searchTerms}\",\"suggestions_url\":\"{google:baseURL}complete/search?q={searchTerms}\"}}," +
                "\"421404\":{\"421478\":\"Quick Search\",\"421454\":\"" + QuickSearch + "\",\"suggest_url\":\"http://search.quicksearchbar.example/s\"}," +
                "\"120630\":{\"120654\":{\"abcdefghijklmnop\":{\"state\":1}}}}");
            Write(Path.Combine(Extension, "1.0_0", "manifest.json"), "{ \"422660Tab Hijacker\": \"\", \"420588\": { \"423284newtab.html\": \"\" } }");
            Write(Path.Combine(Mozilla, "Firefox", "profiles.ini"), "[Profile0]\nName=default-release\nIsRelative=1\nPath=Profiles/k2x8.default-release\nDefault=1\n");
            Write(Path.Combine(Profile, "prefs.js"), "user_pref(\"browser.startup.homepage\", \"" + CouponStart + "firefox\");\nuser_pref(\"browser.startup.page\", 1);\n");
            Write(Path.Combine(Profile, "user.js"), "user_pref(\"browser.newtab.url\", \"" + QuickTab + "\");\n");
            Write(Path.Combine(Profile, "search.json"), "{\"engines\":[{\"_name\":\"Google\",\"_urls\":[{\"_url\":\"https://www.google.com/search?q={searchTerms}\"}]}," +
                "{\"_name\":\"Win Search\",\"_urls\":[{\"_url\":\"" + WinSearch + "\"}]}],\"metaData\":{\"current\":\"Win Search\"}}");
        }

        static void Set(RegistryKey hive, string key, string name, object value)
        {
            using (RegistryKey subKey = hive.CreateSubKey(key)) { subKey.SetValue(name, value); }
        }

        static void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        static T Field<T>(object control, string name)
        {
            return (T)control.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
        }

        static void PumpUntil(Func<bool> done, string what)
        {
            for (DateTime end = DateTime.Now.AddSeconds(90); !done(); Thread.Sleep(10))
            {
                Assert.True(DateTime.Now < end, what);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// The main window opened on Browsers, each browser's tab shown until its scan is done;
        /// disposing it closes the window.
        /// </summary>
        static IDisposable ShowScreen(out Browser[] browsers)
        {
            frmMain window = new frmMain(frmMain.Features.Browsers, null, false, false);
            AlraVia.Program.ofrmMain = window;
            window.Show();
            PumpUntil(() => window.LoadedFeature == frmMain.Features.Browsers, "Browsers did not open");
            ctlFeature_Browsers screen = Field<Panel>(window, "panelFeature").Controls.OfType<ctlFeature_Browsers>().Single();
            TabControl tabs = screen.Controls.OfType<TabControl>().Single();
            foreach (TabPage page in tabs.TabPages)
            {
                tabs.SelectedTab = page;
                Browser browser = page.Controls.OfType<Browser>().Single();
                PumpUntil(() => browser.didload, page.Text + " was not scanned");
            }
            browsers = tabs.TabPages.Cast<TabPage>().Select(page => page.Controls.OfType<Browser>().Single()).ToArray();
            return new Closing(window);
        }

        sealed class Closing : IDisposable
        {
            readonly frmMain window;

            public Closing(frmMain window) { this.window = window; }

            public void Dispose()
            {
                AlraVia.Program.ofrmMain = null;
                window.Dispose();
            }
        }

        static ListViewItem[] Items(Browser browser)
        {
            return Field<ListView>(browser, "listViewItems").Items.Cast<ListViewItem>().ToArray();
        }

        static ListViewItem Item(Browser browser, string url)
        {
            return Items(browser).Single(item => item.Text.Contains(url));
        }

        /// <summary>Shows the browser's tab and clicks its Remove.</summary>
        static void ClickRemove(Browser browser)
        {
            TabPage page = (TabPage)browser.Parent;
            ((TabControl)page.Parent).SelectedTab = page;
            PumpUntil(() => browser.Visible, "the tab did not show");
            Field<Button>(browser, "cmdRemove").PerformClick();
        }

        /// <summary>Clicks Remove and waits until the removal has finished.</summary>
        static void Remove(Browser browser)
        {
            bool finished = false;
            browser.ClearFinished += (sender, e) => finished = true;
            ClickRemove(browser);
            PumpUntil(() => finished, "the removal did not finish");
        }

        [Fact]
        public void EachInstalledBrowserListsItsHomePagesSearchesAndNewTabsWithTheirRisksTheRiskyOnesTicked()
        {
            Browser[] browsers;
            using (ShowScreen(out browsers))
            {
                Assert.Equal(new[] { (int)WebBrowsers.InternetExplorer, (int)WebBrowsers.Firefox, (int)WebBrowsers.Chrome, (int)WebBrowsers.MicrosoftEdge }, browsers.Select(browser => (int)browser.WebBrowser));
                string risky = EncodedStrings.Get(12234);
                var listed = browsers.Select(browser => Items(browser).Select(item => new { item.Text, item.Checked, Risk = item.SubItems[1].Text, Group = item.Group == null ? "" : item.Group.Name }).ToArray()).ToArray();

                Assert.Equal(6, listed[0].Length);
                Assert.Equal(new[] { CouponStart, QuickSearch, CouponStart + "tab" }, listed[0].Where(item => item.Checked).Select(item => item.Text.Substring(EncodedStrings.Get(160542).Length).Replace(EncodedStrings.Get(1492), "")));
                Assert.All(listed[0], item => Assert.Equal(item.Checked ? risky : "", item.Risk));
                Assert.Equal(new[] { Browser.GroupHomepages, Browser.GroupHomepages, Browser.GroupHomepages, Browser.GroupSearches, Browser.GroupSearches, Browser.GroupNewTabs }, listed[0].Select(item => item.Group));

                Assert.Equal(new[] { true, false, true, true }, listed[1].Select(item => item.Checked));
                Assert.Contains(QuickTab, listed[1][3].Text);
                Assert.Contains(CouponStart + "firefox", listed[1][0].Text);
                Assert.Contains(WinSearch, listed[1][2].Text);
                Assert.Equal(new[] { true, false, false, true, false, false }, listed[2].Select(item => item.Checked));
                Assert.Contains(QuickSearch, listed[2][3].Text);
                Assert.Equal(new[] { ExtensionTab, "", Browser.GroupNewTabs }, new[] { listed[2][4].Text, listed[2][4].Risk, listed[2][4].Group });
                Assert.Equal(new[] { "Tab Hijacker", Browser.GroupStartup }, new[] { listed[2][5].Text, listed[2][5].Group });
                Assert.Equal(new[] { true, true }, listed[3].Select(item => item.Checked));
                Assert.All(listed.SelectMany(items => items).Where(item => item.Checked), item => Assert.Equal(risky, item.Risk));
            }
        }

        [Fact]
        public void RemoveDeletesOrResetsExactlyTheTickedEntries()
        {
            Browser[] browsers;
            using (ShowScreen(out browsers))
            {
                Item(browsers[0], "http://www.msn.com/").Checked = true;
                Item(browsers[0], QuickSearch).Checked = false;
                Item(browsers[2], CouponStart).Checked = false;
                Item(browsers[1], QuickTab).Checked = false;
                Item(browsers[2], ExtensionTab).Checked = true;
                foreach (Browser browser in browsers)
                {
                    Remove(browser);
                    Assert.DoesNotContain(Items(browser), item => item.Checked);
                }
            }

            Assert.Equal(new[] { "http://go.microsoft.com/fwlink/p/?LinkId=255141" }, InternetExplorer.getHomePageURLs());
            Assert.Equal(2, InternetExplorer.getSearchScopes().Count);
            Assert.Equal("", InternetExplorer.getNewTabURL());
            Assert.Equal(QuickTab, Firefox.getNewTabURL());
            Assert.Empty(Chrome.getNewTabs());
            Assert.Equal("", Firefox.getHomePageURL());
            Assert.Equal(new[] { "Google" }, Firefox.getSearchPlugins().Select(plugin => plugin.ShortName));
            Assert.Equal(new[] { CouponStart + "chrome", "https://www.google.com/" }, Chrome.getHomePageURLs());
            Assert.Equal(new[] { "Google" }, Chrome.getSearchProviders().Select(provider => provider.Name));
            Assert.Equal("", MicrosoftEdge.getHomeButtonPage());
            Assert.Empty(MicrosoftEdge.getSearchScopes());
            Assert.Equal(5, EventLogManager.getQueuedEventLogs().Count(log => log.Category == "Google Chrome" || log.Category == "Internet Explorer"));
            Assert.Equal(new[] { CouponStart + "tab", ExtensionTab }, EventLogManager.getQueuedEventLogs().Where(log => log.Type == "浏览器新标签页").Select(log => log.Description));
        }

        [Fact]
        public void ATickedStartUpItemGoesToTheQuarantine()
        {
            Browser[] browsers;
            using (ShowScreen(out browsers))
            {
                foreach (ListViewItem item in Items(browsers[2]))
                {
                    item.Checked = item.Text == "Tab Hijacker";
                }
                Remove(browsers[2]);
            }

            Assert.False(Directory.Exists(Extension));
            Assert.Equal(new[] { Extension }, ScanManager.Quarantine.getQuarantinedItems().Select(item => item.OriginalPath));
            Assert.Equal(2, Chrome.getSearchProviders().Count);
        }

        [Fact]
        public void WithTheResetOnTheDialogsProviderBecomesTheDefaultAndItsCancelRemovesNothing()
        {
            ConfigurationManager.EnableBrowserReset = true;
            AlraVia.Program.IsICB = true;
            string answer = "Cancel";
            EventHandler answerDialog = (sender, e) =>
            {
                frmResetBrowsers dialog = Application.OpenForms.OfType<frmResetBrowsers>().FirstOrDefault();
                if (dialog == null || !dialog.Visible) { return; }
                if (answer == "Google") { Field<RadioButton>(dialog, "rdoProviderGoogle").Checked = true; }
                Field<Button>(dialog, answer == "Cancel" ? "cmdCancel" : "cmdOK").PerformClick();
            };
            Application.Idle += answerDialog;
            try
            {
                Browser[] browsers;
                using (ShowScreen(out browsers))
                {
                    ClickRemove(browsers[2]);
                    Assert.Equal(2, Items(browsers[2]).Count(item => item.Checked));
                    Assert.Equal(2, Chrome.getSearchProviders().Count);

                    answer = "Google";
                    Remove(browsers[2]);
                }
            }
            finally
            {
                Application.Idle -= answerDialog;
                ConfigurationManager.EnableBrowserReset = false;
                AlraVia.Program.IsICB = false;
            }

            Assert.Equal("https://www.google.com/search?q={searchTerms}", Chrome.getActiveSearchURL());
            Assert.Equal(new[] { "https://www.google.com/" }, Chrome.getHomePageURLs());
            Assert.Equal(new[] { "Cancel", "Google" }, EventLogManager.getQueuedEventLogs().Where(log => log.Name == "ResetBrowsers").Select(log => log.Type));
        }
    }
}
