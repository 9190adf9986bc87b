using System;
using System.IO;
using System.Linq;
using System.Text;
using K4os.Compression.LZ4;
using Microsoft.Win32;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using Xunit;
using static Reason.rsEngine.Utilities.WebBrowserUtils;

namespace AlraVia.Tests.Browsers
{
    /// <summary>
    /// Each browser's settings laid out under the sandbox home as a new user has them, plus one
    /// hijacked entry each. Where the program takes a key or a file name from its string table,
    /// the layout uses the key as the program names it (the placeholder).
    /// </summary>
    [Collection(Sandbox.Collection)]
    public class WebBrowserUtilsTests
    {
        const string IEMain = @"Software\Microsoft\Internet Explorer\Main";
        const string IEScopes = @"Software\Microsoft\Internet Explorer\SearchScopes\";
        const string EdgeStorage = @"Software\Classes\Local Settings\Software\Microsoft\Windows\CurrentVersion\AppContainer\Storage\microsoft.microsoftedge_8wekyb3d8bbwe\MicrosoftEdge";
        const string EdgePolicy = @"Software\Policies\Microsoft\MicrosoftEdge\Internet Settings";
        const string BingScope = "{0633EE93-D776-472f-A0FF-E1416B8B2E3A}";
        const string HijackScope = "{11111111-2222-3333-4444-555555555555}";

        static readonly string LocalData = Path.Combine(Sandbox.Root, ".local", "share");
        static readonly string Profile = Path.Combine(Sandbox.Root, ".config", "Mozilla", "Firefox", "Profiles", "k2x8.default-release");

        public WebBrowserUtilsTests()
        {
            Sandbox.Reset();
            string mozilla = Path.Combine(Sandbox.Root, ".config", "Mozilla");
            if (Directory.Exists(mozilla)) { Directory.Delete(mozilla, true); }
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

        static void LayOutInternetExplorer()
        {
            Set(Registry.CurrentUser, IEMain, "Start Page", "http://go.microsoft.com/fwlink/p/?LinkId=255141");
            Set(Registry.CurrentUser, IEMain, "Secondary Start Pages", new[] { "http://hijack.example/start", "http://www.msn.com/" });
            Set(Registry.CurrentUser, IEScopes, "DefaultScope", HijackScope);
            Set(Registry.CurrentUser, IEScopes + BingScope, "DisplayName", "@ieframe.dll,-12512");
            Set(Registry.CurrentUser, IEScopes + BingScope, "URL", "http://www.bing.com/search?q={searchTerms}&FORM=IE8SRC");
            Set(Registry.CurrentUser, IEScopes + HijackScope, "DisplayName", "Hijack Search");
            Set(Registry.CurrentUser, IEScopes + HijackScope, "URL", "http://hijack.example/?q={searchTerms}");
            Set(Registry.CurrentUser, @"Software\Microsoft\Internet Explorer\AboutURLs", "Tabs", "res://ieframe.dll/tabswelcome.htm");
        }

        static string ChromePreferences { get { return LocalData + Reason.rsEngine.StringLookup.Strings.Get(120564); } }

        static void LayOutChrome()
        {
            Write(ChromePreferences, "{\"homepage\":\"http://hijack.example/home\",\"homepage_is_newtabpage\":false," +
                "\"session\":{\"restore_on_startup\":4,\"startup_urls\":[\"https://www.google.com/\",\"http://hijack.example/start\"]}," +
                "\"420338\":{\"420398\":{\"421504\":\"Google\",\"3610\":\"{google:baseURL}search?q={searchTerms}\",\"suggestions_url\":\"{google:baseURL}complete/search?q={searchTerms}\"}}," +
                "\"421404\":{\"421478\":\"Hijack\",\"421454\":\"http://hijack.example/?q={searchTerms}\",\"suggest_url\":\"http://hijack.example/s?q={searchTerms}\"}}");
            Write(Path.Combine(LocalData, "Google", "Chrome", "User Data", "Default", "Extensions", "abcdefghijklmnop", "1.0_0", "manifest.json"),
                "{ \"422660Tab Hijacker\": \"\", \"420588\": { \"423284newtab.html\": \"\" } }");
        }

        static void WriteMozLz4(string path, string json)
        {
            byte[] text = Encoding.UTF8.GetBytes(json);
            byte[] block = new byte[LZ4Codec.MaximumOutputSize(text.Length)];
            int length = LZ4Codec.Encode(text, 0, text.Length, block, 0, block.Length);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Encoding.ASCII.GetBytes("mozLz40\0").Concat(BitConverter.GetBytes(text.Length)).Concat(block.Take(length)).ToArray());
        }

        static void LayOutFirefox()
        {
            Write(Path.Combine(Sandbox.Root, ".config", "Mozilla", "Firefox", "profiles.ini"),
                "[Profile1]\nName=default\nIsRelative=1\nPath=Profiles/a1b2.default\nDefault=1\n\n[Profile0]\nName=default-release\nIsRelative=1\nPath=Profiles/k2x8.default-release\n\n[Install308046B0AF4A39CB]\nDefault=Profiles/k2x8.default-release\nLocked=1\n");
            Directory.CreateDirectory(Path.Combine(Sandbox.Root, ".config", "Mozilla", "Firefox", "Profiles", "a1b2.default"));
            Write(Path.Combine(Profile, "prefs.js"), "// Mozilla User Preferences\n\nuser_pref(\"app.update.lastUpdateTime\", 1700000000);\nuser_pref(\"browser.startup.homepage\", \"http://hijack.example/home\");\nuser_pref(\"browser.startup.page\", 1);\n");
            Write(Path.Combine(Profile, "user.js"), "user_pref(\"browser.newtab.url\", \"http://hijack.example/tab\");\n");
            WriteMozLz4(Path.Combine(Profile, "search.json.mozlz4"), "{\"version\":6,\"engines\":[" +
                "{\"_name\":\"Google\",\"_loadPath\":\"[app]google\",\"description\":\"Google Search\",\"_urls\":[{\"_url\":\"https://www.google.com/search\",\"params\":[{\"name\":\"q\",\"value\":\"{searchTerms}\"},{\"name\":\"client\",\"value\":\"firefox-b-d\"}]}]}," +
                "{\"_name\":\"Hijack\",\"_loadPath\":\"[profile]/searchplugins/hijack.xml\",\"_urls\":[{\"_url\":\"http://hijack.example/?q={searchTerms}\"}]}]," +
                "\"metaData\":{\"current\":\"Hijack\"}}");
        }

        [Fact]
        public void InternetExplorerListsAndDeletesTheChosenHomePageAndScope()
        {
            LayOutInternetExplorer();

            Assert.Equal(new[] { "http://go.microsoft.com/fwlink/p/?LinkId=255141", "http://hijack.example/start", "http://www.msn.com/" }, InternetExplorer.getHomePageURLs());
            InternetExplorer.SearchScope hijack = InternetExplorer.getSearchScopes().Single(scope => scope.IsDefault);
            Assert.Equal(new[] { "Hijack Search", "http://hijack.example/?q={searchTerms}" }, new[] { hijack.Name, hijack.URL });
            Assert.Equal("", InternetExplorer.getSearchScopes().Single(scope => !scope.IsDefault).Name);
            Assert.Equal("res://ieframe.dll/tabswelcome.htm", InternetExplorer.getNewTabURL());

            Assert.True(InternetExplorer.deleteHomePage("http://hijack.example/start"));
            Assert.True(InternetExplorer.deleteSearchScope(hijack.ID));

            Assert.Equal(new[] { "http://go.microsoft.com/fwlink/p/?LinkId=255141", "http://www.msn.com/" }, InternetExplorer.getHomePageURLs());
            Assert.Equal(new[] { "http://www.bing.com/search?q={searchTerms}&FORM=IE8SRC" }, InternetExplorer.getSearchScopes().Select(scope => scope.URL));
            Assert.Null(InternetExplorer.getDefaultSearchScope());
        }

        [Fact]
        public void EdgeListsAndResetsItsHomePagesAndScopes()
        {
            Set(Registry.CurrentUser, EdgeStorage + @"\Main", "HomeButtonPage", "http://hijack.example/button");
            Set(Registry.LocalMachine, EdgePolicy, "ProvisionedHomePages", "<http://hijack.example/start><https://www.msn.com/>");
            Set(Registry.CurrentUser, EdgeStorage + @"\SearchScopes", "DefaultScope", HijackScope);
            Set(Registry.CurrentUser, EdgeStorage + @"\SearchScopes\" + HijackScope, "DisplayName", "Hijack Search");
            Set(Registry.CurrentUser, EdgeStorage + @"\SearchScopes\" + HijackScope, "URL", "http://hijack.example/?q={searchTerms}");

            Assert.True(MicrosoftEdge.isInstalledMicrosoftEdge());
            Assert.Equal(new[] { "http://hijack.example/start", "https://www.msn.com/" }, MicrosoftEdge.getHomePageURLs());
            Assert.Equal("http://hijack.example/button", MicrosoftEdge.getDefHPUrl());
            MicrosoftEdge.SearchScope scope = MicrosoftEdge.getSearchScopes().Single();
            Assert.True(scope.IsDefault);
            Assert.Equal("Hijack Search", scope.Name);

            Assert.True(MicrosoftEdge.resetHomePages());
            Assert.True(MicrosoftEdge.deleteHomeButtonPage());
            Assert.True(MicrosoftEdge.resetSearchScopes());

            Assert.Empty(MicrosoftEdge.getHomePageURLs());
            Assert.Equal("", MicrosoftEdge.getHomeButtonPage());
            Assert.Empty(MicrosoftEdge.getSearchScopes());
        }

        [Fact]
        public void ChromeListsAndDeletesTheChosenHomePageAndProvider()
        {
            LayOutChrome();

            Assert.True(Chrome.isInstalledGoogleChrome());
            Assert.Equal(new[] { "http://hijack.example/home", "https://www.google.com/", "http://hijack.example/start" }, Chrome.getHomePageURLs());
            Assert.Equal(new[] { "Google", "Hijack" }, Chrome.getSearchProviders().Select(provider => provider.Name));
            Chrome.SearchProvider hijack = Chrome.getSearchProviders()[1];
            Assert.Equal(new[] { "http://hijack.example/?q={searchTerms}", "http://hijack.example/s?q={searchTerms}" }, new[] { hijack.SearchURL, hijack.SuggestURL });
            Chrome.NewTab tab = Chrome.getNewTabs().Single();
            Assert.Equal(new[] { "chrome-extension://abcdefghijklmnop/newtab.html", "Tab Hijacker" }, new[] { tab.URL, tab.Source });

            Assert.True(Chrome.deleteHomePage("http://hijack.example/start"));
            Assert.True(Chrome.deleteSearchProvider(hijack.SearchURL));

            Assert.Equal(new[] { "http://hijack.example/home", "https://www.google.com/" }, Chrome.getHomePageURLs());
            Assert.Equal(new[] { "Google" }, Chrome.getSearchProviders().Select(provider => provider.Name));
            Assert.Contains("\"restore_on_startup\":4", File.ReadAllText(ChromePreferences));
        }

        [Fact]
        public void FirefoxListsAndResetsTheChosenHomePageEngineAndNewTab()
        {
            LayOutFirefox();
            Manager.initialize(StringUtils.createMD5Hash(Manager.UUID));

            Assert.Equal(Profile, Firefox.getPath_firefox());
            Assert.Equal("http://hijack.example/home", Firefox.getHomePageURL());
            Assert.Equal("http://hijack.example/tab", Firefox.getNewTabURL());
            Assert.Equal(new[] { "Google", "Hijack" }, Firefox.getSearchPlugins().Select(plugin => plugin.ShortName));
            Assert.Equal("https://www.google.com/search?q={searchTerms}&client=firefox-b-d", Firefox.getSearchPlugins()[0].Template);
            Firefox.SearchPlugin hijack = Firefox.getActiveSearchPlugin();
            Assert.Equal("Hijack", hijack.ShortName);

            Assert.True(Firefox.resetHomePage());
            Assert.True(Firefox.resetNewTab());
            Assert.True(Firefox.deleteSearchPlugin(hijack));

            Assert.Equal("", Firefox.getHomePageURL());
            Assert.Equal("", Firefox.getNewTabURL());
            Assert.Equal(new[] { "Google" }, Firefox.getSearchPlugins().Select(plugin => plugin.ShortName));
            Assert.False(Firefox.getSearchPlugins()[0].IsDefault);
            Assert.Equal("// Mozilla User Preferences\n\nuser_pref(\"app.update.lastUpdateTime\", 1700000000);\nuser_pref(\"browser.startup.page\", 1);\n", File.ReadAllText(Path.Combine(Profile, "prefs.js")));
        }

        [Fact]
        public void TheChosenResetProviderBecomesEachBrowsersDefault()
        {
            LayOutInternetExplorer();
            LayOutChrome();
            LayOutFirefox();
            const string Url = "https://www.bing.com/search?q={searchTerms}";

            foreach (WebBrowsers browser in new[] { WebBrowsers.InternetExplorer, WebBrowsers.MicrosoftEdge, WebBrowsers.Chrome, WebBrowsers.Firefox })
            {
                Assert.True(setSearchProvider(browser, "Bing", Url), browser.ToString());
            }

            Assert.Equal(new[] { "Bing", Url }, new[] { InternetExplorer.getDefaultSearchScope().Name, InternetExplorer.getDefaultSearchScope().URL });
            Assert.Equal(new[] { "Bing", Url }, new[] { MicrosoftEdge.getDefaultSearchScope().Name, MicrosoftEdge.getDefaultSearchScope().URL });
            Assert.Equal(Url, Chrome.getActiveSearchURL());
            Firefox.SearchPlugin plugin = Firefox.getSearchPlugins().Single(each => each.IsDefault);
            Assert.Equal(new[] { "Bing", Url }, new[] { plugin.ShortName, plugin.Template });
            Assert.Equal(3, Firefox.getSearchPlugins().Count);
        }
        [Fact]
        public void AScopeIsDeletedByItsKeyPathAndAnUnknownOneIsLeft()
        {
            LayOutInternetExplorer();

            Assert.False(InternetExplorer.deleteSearchScope("{99999999-0000-0000-0000-000000000000}"));
            Assert.True(InternetExplorer.deleteSearchScope(InternetExplorer.searchScopesPath + BingScope));

            Assert.Equal(new[] { HijackScope }, InternetExplorer.getSearchScopes().Select(scope => scope.ID.ToUpper()));
            Assert.True(InternetExplorer.getSearchScopes().Single().IsDefault);
        }

        [Fact]
        public void FirefoxUserJsWinsAndAPlainSearchJsonStaysPlain()
        {
            LayOutFirefox();
            File.Delete(Path.Combine(Profile, "search.json.mozlz4"));
            Write(Path.Combine(Profile, "search.json"), "{\"engines\":[{\"_name\":\"Hijack\",\"_urls\":[{\"_url\":\"http://hijack.example/?q={searchTerms}\"}]},{\"_name\":\"Bing\",\"_urls\":[{\"_url\":\"https://www.bing.com/search\",\"type\":\"text/html\"}]}]}");
            File.AppendAllText(Path.Combine(Profile, "user.js"), "user_pref(\"browser.startup.homepage\", \"about:home\");\n");

            Assert.Equal("about:home", Firefox.getHomePageURL());
            Assert.Equal(new[] { "http://hijack.example/?q={searchTerms}", "" }, Firefox.getSearchPlugins().Select(plugin => plugin.Template));

            Assert.True(Firefox.deleteSearchPlugin(Firefox.getSearchPlugins()[0]));

            Assert.Equal(new[] { "Bing" }, Firefox.getSearchPlugins().Select(plugin => plugin.ShortName));
            Assert.StartsWith("{\"engines\"", File.ReadAllText(Path.Combine(Profile, "search.json")));

            // A URL that already holds a query gets the params after an "&".
            Write(Path.Combine(Profile, "search.json"), "{\"engines\":[{\"_name\":\"Amazon\",\"_urls\":[{\"_url\":\"https://www.amazon.com/s?tag=ff\",\"params\":[{\"name\":\"k\",\"value\":\"{searchTerms}\"}]}]}],\"metaData\":{\"current\":\"Amazon\"}}");
            Assert.Equal("https://www.amazon.com/s?tag=ff&k={searchTerms}", Firefox.getDefaultSearchPlugin().Template);
            Assert.Equal("https://www.amazon.com/s?tag=ff&k={searchTerms}", Firefox.getSearchPlugins().Single().Template);
        }
    }
}
