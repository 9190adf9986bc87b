using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using static Reason.rsEngine.Utilities.JSONUtils;

namespace Reason.rsEngine.Utilities
{
    internal sealed partial class WebBrowserUtils
    {
        /// <summary>
        /// Google Chrome's home pages, search providers and new tabs, read from the profile's two
        /// Preferences files (the ones deleteSearchProvider edits) and from the installed
        /// extensions' manifests.
        /// </summary>
        internal sealed partial class Chrome
        {
            internal sealed class SearchProvider
            {
                internal string Name = "";
                internal string SearchURL = "";
                internal string SuggestURL = "";
                /// <summary>The Preferences file that holds it.</summary>
                internal string Source = "";
                internal bool IsPolicy;
                /// <summary>Set by an extension's settings override.</summary>
                internal bool IsExtension;
            }

            internal sealed class NewTab
            {
                internal string URL = "";
                /// <summary>The name of the extension that sets it.</summary>
                internal string Source = "";
                internal bool IsExtension;
            }

            internal sealed partial class Manifest
            {
                internal string Content = "";
                internal string Name = "";
                internal string Description = "";
                internal string Version = "";
                internal string pathIcon16 = "";
                internal string pathIcon48 = "";
                internal string pathIcon128 = "";
                internal string webURL = "";
                internal string searchURL = "";
                internal string newTabOverride = "";
                internal string pathBackgroundPage = "";
                internal List<string> pathsBackgroundScripts = new List<string>();
                internal List<string> pathsContentScriptsJS = new List<string>();
                internal List<string> pathsWebAccessibleResourcesJS = new List<string>();
                internal List<string> Permissions = new List<string>();
                internal bool IsLoaded;
            }

            internal static string filePathGoogleChrome() { return getAppPath("chrome.exe"); }
            internal static string getPath_chrome() { return filePathGoogleChrome(); }

            internal static string pathGoogleChromeUserData()
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Google", "Chrome", "User Data");
            }

            internal static bool isInstalledGoogleChrome()
            {
                return filePathGoogleChrome().Length > 0 || Directory.Exists(pathGoogleChromeUserData());
            }

            internal static string versionGoogleChrome()
            {
                return RegistryUtils.GetRegistryValue(Registry.CurrentUser, @"Software\Google\Chrome\BLBeacon", "version");
            }

            private static List<string> preferencesPaths()
            {
                string localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return new List<string> { localData + StringLookup.Strings.D75ygOBQH(120564), localData + StringLookup.Strings.D75ygOBQH(120604) };
            }

            /// <summary>Each Preferences file that exists and parses, with its path.</summary>
            private static List<KeyValuePair<string, JSONNode>> loadPreferences()
            {
                List<KeyValuePair<string, JSONNode>> files = new List<KeyValuePair<string, JSONNode>>();
                foreach (string path in preferencesPaths())
                {
                    JSONNode root = File.Exists(path) ? JSON.Parse(FileSystemUtils.readFile(path)) : null;
                    if (root != null) { files.Add(new KeyValuePair<string, JSONNode>(path, root)); }
                }
                return files;
            }

            /// <summary>The home page and the pages opened at start-up.</summary>
            internal static List<string> getHomePageURLs()
            {
                List<string> pages = new List<string>();
                foreach (KeyValuePair<string, JSONNode> file in loadPreferences())
                {
                    List<string> found = new List<string> { jsonText(file.Value, "homepage") };
                    if (file.Value["session"] != null && file.Value["session"]["startup_urls"] != null)
                    {
                        found.AddRange(file.Value["session"]["startup_urls"].Childs.Select(url => url.Value));
                    }
                    pages.AddRange(found.Where(url => url.Length > 0 && !pages.Contains(url)).Distinct());
                }
                return pages;
            }

            /// <summary>Removes the page as home page and as start-up page. True when it was there.</summary>
            internal static bool deleteHomePage(string url)
            {
                bool deleted = false;
                foreach (KeyValuePair<string, JSONNode> file in loadPreferences())
                {
                    bool changed = false;
                    if (string.Equals(jsonText(file.Value, "homepage"), url, StringComparison.OrdinalIgnoreCase))
                    {
                        file.Value.RemoveNode("homepage");
                        changed = true;
                    }
                    JSONNode startup = file.Value["session"] == null ? null : file.Value["session"]["startup_urls"];
                    for (int i = startup == null ? -1 : startup.Count - 1; i >= 0; i--)
                    {
                        if (string.Equals(startup[i].Value, url, StringComparison.OrdinalIgnoreCase))
                        {
                            startup.Remove(i);
                            changed = true;
                        }
                    }
                    if (changed)
                    {
                        deleted |= FileSystemUtils.writeFile(file.Key, file.Value.ToString(), false);
                    }
                }
                return deleted;
            }

            /// <summary>
            /// The default search provider of each Preferences file (both of the sections that
            /// deleteSearchProvider removes) and those that extensions' settings override.
            /// </summary>
            internal static List<SearchProvider> getSearchProviders()
            {
                List<SearchProvider> providers = new List<SearchProvider>();
                foreach (KeyValuePair<string, JSONNode> file in loadPreferences())
                {
                    JSONNode root = file.Value;
                    JSONNode data = root[StringLookup.Strings.D75ygOBQH(420338)] == null ? null : root[StringLookup.Strings.D75ygOBQH(420338)][StringLookup.Strings.D75ygOBQH(420398)];
                    if (data != null)
                    {
                        providers.Add(new SearchProvider { Name = jsonText(data, StringLookup.Strings.D75ygOBQH(421504)), SearchURL = jsonText(data, StringLookup.Strings.D75ygOBQH(3610)), SuggestURL = jsonText(data, "suggestions_url"), Source = file.Key });
                    }
                    JSONNode provider = root[StringLookup.Strings.D75ygOBQH(421404)];
                    if (provider != null)
                    {
                        string name = jsonText(provider, StringLookup.Strings.D75ygOBQH(421478));
                        providers.Add(new SearchProvider { Name = name.Length > 0 ? name : jsonText(provider, StringLookup.Strings.D75ygOBQH(421504)), SearchURL = jsonText(provider, StringLookup.Strings.D75ygOBQH(421454)), SuggestURL = jsonText(provider, "suggest_url"), Source = file.Key });
                    }
                    JSONNode extensions = root[StringLookup.Strings.D75ygOBQH(120630)] == null ? null : root[StringLookup.Strings.D75ygOBQH(120630)][StringLookup.Strings.D75ygOBQH(120654)];
                    foreach (JSONNode extension in extensions == null ? Enumerable.Empty<JSONNode>() : extensions.Childs)
                    {
                        JSONNode overrides = extension[StringLookup.Strings.D75ygOBQH(419970)] == null ? null : extension[StringLookup.Strings.D75ygOBQH(419970)][StringLookup.Strings.D75ygOBQH(419990)];
                        JSONNode search = overrides == null ? null : overrides[StringLookup.Strings.D75ygOBQH(421618)];
                        if (search != null)
                        {
                            providers.Add(new SearchProvider { Name = jsonText(search, "name"), SearchURL = jsonText(search, StringLookup.Strings.D75ygOBQH(421454)), SuggestURL = jsonText(search, "suggest_url"), Source = file.Key, IsExtension = true });
                        }
                    }
                }
                return providers.Where(provider => provider.SearchURL.Length > 0).ToList();
            }

            internal static string getActiveSearchURL()
            {
                SearchProvider provider = getSearchProviders().FirstOrDefault();
                return provider == null ? "" : provider.SearchURL;
            }

            /// <summary>Makes the provider the default one in each Preferences file.</summary>
            internal static bool setSearchProvider(string name, string searchURL)
            {
                bool written = false;
                foreach (KeyValuePair<string, JSONNode> file in loadPreferences())
                {
                    JSONNode data = JSON.Parse("{}");
                    data[StringLookup.Strings.D75ygOBQH(421504)] = name;
                    data[StringLookup.Strings.D75ygOBQH(3610)] = searchURL;
                    if (file.Value[StringLookup.Strings.D75ygOBQH(420338)] == null) { file.Value[StringLookup.Strings.D75ygOBQH(420338)] = JSON.Parse("{}"); }
                    file.Value[StringLookup.Strings.D75ygOBQH(420338)][StringLookup.Strings.D75ygOBQH(420398)] = data;
                    written |= FileSystemUtils.writeFile(file.Key, file.Value.ToString(), false);
                }
                return written;
            }

            /// <summary>The manifests of the extensions installed in the default profile.</summary>
            private static IEnumerable<string> extensionManifests()
            {
                string extensions = Path.Combine(pathGoogleChromeUserData(), "Default", "Extensions");
                return Directory.Exists(extensions) ? Directory.GetFiles(extensions, "manifest.json", SearchOption.AllDirectories) : new string[0];
            }

            /// <summary>The new tab pages that installed extensions set, those turned off left out.</summary>
            internal static List<NewTab> getNewTabs()
            {
                List<NewTab> tabs = new List<NewTab>();
                List<KeyValuePair<string, JSONNode>> preferences = loadPreferences();
                foreach (string manifest in extensionManifests())
                {
                    Manifest info = loadManifest(manifest);
                    if (info != null && info.newTabOverride.Length > 0 && !preferences.Any(file => jsonText(extensionSettings(file.Value, getManifestID(manifest)), "state") == "0"))
                    {
                        tabs.Add(new NewTab { URL = "chrome-extension://" + getManifestID(manifest) + "/" + info.newTabOverride.TrimStart('/'), Source = info.Name, IsExtension = true });
                    }
                }
                return tabs;
            }

            /// <summary>The extension's entry in the Preferences file's extension settings, or null.</summary>
            private static JSONNode extensionSettings(JSONNode root, string id)
            {
                JSONNode settings = root[StringLookup.Strings.D75ygOBQH(120630)] == null ? null : root[StringLookup.Strings.D75ygOBQH(120630)][StringLookup.Strings.D75ygOBQH(120654)];
                return settings == null ? null : settings[id];
            }

            /// <summary>
            /// Takes the new tab back to Chrome's own, as Chrome's own "change it back" does: the
            /// extension that sets it is turned off (by the user) in each Preferences file that
            /// lists it. True when one was turned off.
            /// </summary>
            internal static bool resetNewTab(NewTab tab)
            {
                string id = tab.URL.StartsWith("chrome-extension://") ? tab.URL.Substring("chrome-extension://".Length).Split('/')[0] : "";
                bool reset = false;
                foreach (KeyValuePair<string, JSONNode> file in loadPreferences())
                {
                    JSONNode extension = id.Length == 0 ? null : extensionSettings(file.Value, id);
                    if (extension == null) { continue; }
                    extension["state"] = JSON.Parse("0");
                    extension["disable_reasons"] = JSON.Parse("1");
                    reset |= FileSystemUtils.writeFile(file.Key, file.Value.ToString(), false);
                }
                return reset;
            }

            internal static string getActiveNewTabURL()
            {
                NewTab tab = getNewTabs().FirstOrDefault();
                return tab == null ? "" : tab.URL;
            }

            /// <summary>The extension manifest's record, or null when it does not load.</summary>
            internal static Manifest loadManifest(string path)
            {
                Manifest manifest = new Manifest(path);
                return manifest.IsLoaded ? manifest : null;
            }

            internal static Manifest getManifestObjInfo(string path) { return loadManifest(path); }

            internal static string getManifestName(string path)
            {
                Manifest manifest = loadManifest(path);
                return manifest == null ? "" : manifest.Name;
            }

            /// <summary>The extension's ID: the folder above the version folder (Extensions\ID\version\manifest.json).</summary>
            internal static string getManifestID(string path)
            {
                string[] parts = path.Split('\\', '/');
                return parts.Length >= 3 ? parts[parts.Length - 3] : "";
            }

            /// <summary>Deletes the value when it holds text, logging it. True when it was deleted.</summary>
            internal static bool deleteRegistryValue(object eventString, RegistryKey rootKey, string basePath, string value)
            {
                string old = RegistryUtils.GetRegistryValue(rootKey, basePath, value);
                if (old.Length == 0 || !RegistryUtils.DeleteRegistryValue(rootKey, basePath, value)) { return false; }
                EventLogManager.EventLogEntryCreateActionCompleted(new EventLogManager.EventLog(StringLookup.Strings.D75ygOBQH(256128), old, StringLookup.Strings.D75ygOBQH(6586), (string)eventString, 0, 0, 0, 0, 0, 0, 0, ""));
                return true;
            }
        }
    }
}
