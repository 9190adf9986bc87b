using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using K4os.Compression.LZ4;
using Microsoft.Win32;
using static Reason.rsEngine.Utilities.JSONUtils;

namespace Reason.rsEngine.Utilities
{
    internal sealed partial class WebBrowserUtils
    {
        /// <summary>
        /// Mozilla Firefox's home page, new tab and search engines, read from and written to the
        /// profile Firefox starts with: user_pref lines in user.js and prefs.js (user.js wins),
        /// and the engines in search.json.mozlz4 (LZ4-compressed) or search.json.
        /// </summary>
        internal sealed partial class Firefox
        {
            internal sealed class SearchPlugin
            {
                /// <summary>Where Firefox loaded the engine from (its _loadPath).</summary>
                internal string FilePath = "";
                internal string ShortName = "";
                internal string Description = "";
                internal string SearchForm = "";
                internal string Template = "";
                /// <summary>The file that lists the engine.</summary>
                internal string Source = "";
                /// <summary>The engine's definition as its file holds it.</summary>
                internal string XML = "";
                internal bool IsDefault;
            }

            private static readonly byte[] mozLz4Magic = Encoding.ASCII.GetBytes("mozLz40\0");

            internal static string filePathMozillaFirefox() { return getAppPath("firefox.exe"); }

            internal static bool isInstalledMozillaFirefox()
            {
                return filePathMozillaFirefox().Length > 0 || getPath_firefox().Length > 0;
            }

            internal static string versionMozillaFirefox()
            {
                return RegistryUtils.GetRegistryValue(Registry.LocalMachine, @"SOFTWARE\Mozilla\Mozilla Firefox", "CurrentVersion");
            }

            internal static string getVersion() { return versionMozillaFirefox(); }

            /// <summary>
            /// The folder of the profile Firefox starts with, from profiles.ini: the installation's
            /// default, else the profile marked Default=1, else the first; "" when there is none.
            /// </summary>
            internal static string getPath_firefox()
            {
                string firefox = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mozilla", "Firefox");
                List<KeyValuePair<string, Dictionary<string, string>>> sections = new List<KeyValuePair<string, Dictionary<string, string>>>();
                foreach (string line in FileSystemUtils.readFile(Path.Combine(firefox, "profiles.ini")).Split('\n').Select(line => line.Trim()))
                {
                    int equals = line.IndexOf('=');
                    if (line.StartsWith("[")) { sections.Add(new KeyValuePair<string, Dictionary<string, string>>(line, new Dictionary<string, string>())); }
                    else if (equals > 0 && sections.Count > 0) { sections.Last().Value[line.Substring(0, equals)] = line.Substring(equals + 1); }
                }
                string path = sections.Where(section => section.Key.StartsWith("[Install") && section.Value.ContainsKey("Default")).Select(section => section.Value["Default"]).FirstOrDefault();
                IEnumerable<Dictionary<string, string>> profiles = sections.Where(section => section.Key.StartsWith("[Profile") && section.Value.ContainsKey("Path")).Select(section => section.Value);
                path = path ?? profiles.Where(profile => profile.ContainsKey("Default") && profile["Default"] == "1").Select(profile => profile["Path"]).FirstOrDefault() ?? profiles.Select(profile => profile["Path"]).FirstOrDefault();
                if (path == null) { return ""; }
                path = Path.Combine(firefox, path.Replace('/', Path.DirectorySeparatorChar));
                return Directory.Exists(path) ? path : "";
            }

            /// <summary>The profile's file of that name, or "" when there is no profile.</summary>
            private static string profileFile(string name)
            {
                string profile = getPath_firefox();
                return profile.Length == 0 ? "" : Path.Combine(profile, name);
            }

            /// <summary>A user_pref("key", value); line, with its line break.</summary>
            private static Regex preferencePattern(string key)
            {
                return new Regex(@"^[ \t]*user_pref\(\s*""" + Regex.Escape(key) + @"""\s*,\s*(?:""((?:[^""\\]|\\.)*)""|([^)]*?))\s*\)\s*;[ \t]*\r?\n?", RegexOptions.Multiline);
            }

            /// <summary>The value the prefs text gives the key ("" when it gives none).</summary>
            internal static string getPreferenceValue(string text, string key)
            {
                Match match = preferencePattern(key).Match(text);
                if (!match.Success) { return ""; }
                return match.Groups[1].Success ? Regex.Unescape(match.Groups[1].Value) : match.Groups[2].Value.Trim();
            }

            private static string getPreference(string key)
            {
                foreach (string file in new[] { "user.js", "prefs.js" })
                {
                    string value = getPreferenceValue(FileSystemUtils.readFile(profileFile(file)), key);
                    if (value.Length > 0) { return value; }
                }
                return "";
            }

            /// <summary>Removes the key's lines from user.js and prefs.js (only when save). True when it was set.</summary>
            internal static bool resetPreference(string key, bool save)
            {
                bool found = false;
                foreach (string file in new[] { "user.js", "prefs.js" })
                {
                    string text = FileSystemUtils.readFile(profileFile(file));
                    string kept = preferencePattern(key).Replace(text, "");
                    if (kept.Length == text.Length) { continue; }
                    found = true;
                    if (save) { FileSystemUtils.writeFile(profileFile(file), kept, false); }
                }
                return found;
            }

            /// <summary>The home page ("|" between pages when there are several).</summary>
            internal static string getHomePageURL()
            {
                return getPreference("browser.startup.homepage");
            }

            internal static string getDefHPUrl() { return getHomePageURL(); }
            internal static object GetHomePageURL() { return getHomePageURL(); }

            /// <summary>Takes the home page back to Firefox's own. True when one was set.</summary>
            internal static bool resetHomePage()
            {
                return resetPreference("browser.startup.homepage", true);
            }

            /// <summary>Firefox's own pages (about:newtab, about:home, about:blank …) may open in a new tab.</summary>
            internal static bool isAllowedNewTabURL(string url)
            {
                return url.StartsWith("about:", StringComparison.OrdinalIgnoreCase);
            }

            private static string searchJsonPath(bool compressed)
            {
                return profileFile(compressed ? "search.json.mozlz4" : "search.json");
            }

            /// <summary>The engines' file text: search.json.mozlz4 when it is there, else search.json.</summary>
            private static string readSearchJson(out bool compressed)
            {
                compressed = File.Exists(searchJsonPath(true));
                return compressed ? readMozLz4(searchJsonPath(true)) : FileSystemUtils.readFile(searchJsonPath(false));
            }

            private static bool writeSearchJson(string json, bool compressed)
            {
                return compressed ? writeMozLz4(searchJsonPath(true), json) : FileSystemUtils.writeFile(searchJsonPath(false), json, false);
            }

            /// <summary>A mozlz4 file's text: "mozLz40\0", the text's length (4 bytes, little-endian), an LZ4 block.</summary>
            internal static string readMozLz4(string path)
            {
                try
                {
                    byte[] data = File.ReadAllBytes(path);
                    if (data.Length < 12 || !data.Take(8).SequenceEqual(mozLz4Magic)) { return ""; }
                    byte[] text = new byte[BitConverter.ToInt32(data, 8)];
                    int length = LZ4Codec.Decode(data, 12, data.Length - 12, text, 0, text.Length);
                    return length < 0 ? "" : Encoding.UTF8.GetString(text, 0, length);
                }
                catch (Exception error) when (error is IOException || error is UnauthorizedAccessException || error is ArgumentException)
                {
                    return "";
                }
            }

            internal static bool writeMozLz4(string path, string json)
            {
                byte[] text = Encoding.UTF8.GetBytes(json);
                byte[] block = new byte[LZ4Codec.MaximumOutputSize(text.Length)];
                int length = LZ4Codec.Encode(text, 0, text.Length, block, 0, block.Length);
                try
                {
                    using (FileStream file = File.Create(path))
                    {
                        file.Write(mozLz4Magic, 0, mozLz4Magic.Length);
                        file.Write(BitConverter.GetBytes(text.Length), 0, 4);
                        file.Write(block, 0, length);
                    }
                    return true;
                }
                catch (Exception error) when (error is IOException || error is UnauthorizedAccessException || error is ArgumentException)
                {
                    return false;
                }
            }

            /// <summary>
            /// The engine as a plugin. Its template is the first URL entry with no type (or whose
            /// first param is "{100}") with its params added, as for the default engine.
            /// </summary>
            private static SearchPlugin searchPluginFromEngine(JSONNode engine, string source, string defaultName)
            {
                string template = "";
                foreach (JSONNode url in engine["_urls"] == null ? Enumerable.Empty<JSONNode>() : engine["_urls"].Childs)
                {
                    if (jsonText(url, "_url").Length == 0) { continue; }
                    if (url["type"] != null && !(url["params"] != null && url["params"][0] != null && url["params"][0].Value.Equals("{100}", StringComparison.OrdinalIgnoreCase))) { continue; }
                    template = url["_url"].Value;
                    if (url["params"] != null && url["params"].Count > 0)
                    {
                        if (!template.Contains("?")) { template += "?"; }
                        else if (!template.EndsWith("?") && !template.EndsWith("&")) { template += "&"; }
                        foreach (JSONNode param in url["params"].Childs.Where(param => jsonText(param, "name").Length > 0 && jsonText(param, "value").Length > 0))
                        {
                            template += param["name"].Value + "=" + param["value"].Value + "&";
                        }
                        template = template.Trim('&');
                    }
                    break;
                }
                SearchPlugin plugin = new SearchPlugin { FilePath = jsonText(engine, "_loadPath"), ShortName = jsonText(engine, "_name"), Description = jsonText(engine, "description"), SearchForm = template, Template = template, Source = source, XML = engine.ToString() };
                plugin.IsDefault = plugin.ShortName.Length > 0 && plugin.ShortName.Equals(defaultName, StringComparison.OrdinalIgnoreCase);
                return plugin;
            }

            internal static List<SearchPlugin> getSearchPlugins()
            {
                bool compressed;
                JSONNode root = JSON.Parse(readSearchJson(out compressed));
                if (root == null || root["engines"] == null) { return new List<SearchPlugin>(); }
                string defaultName = jsonText(root["metaData"], "current");
                return root["engines"].Childs.Select(engine => searchPluginFromEngine(engine, searchJsonPath(compressed), defaultName)).Where(plugin => plugin.ShortName.Length > 0).ToList();
            }

            /// <summary>The engine search.json names current, else the one the prefs name.</summary>
            internal static string getDefaultEngineName()
            {
                bool compressed;
                JSONNode root = JSON.Parse(readSearchJson(out compressed));
                string name = root == null ? "" : jsonText(root["metaData"], "current");
                return name.Length > 0 ? name : getDefaultSearchPluginName();
            }

            /// <summary>The default engine of search.json.mozlz4, or null; json is the file's text.</summary>
            internal static SearchPlugin getDefaultSearchPlugin_SearchJSON_mozlz4(out string json)
            {
                json = readMozLz4(searchJsonPath(true));
                JSONNode root = JSON.Parse(json);
                string name = getDefaultEngineName();
                if (root == null || root["engines"] == null || name.Length == 0) { return null; }
                return root["engines"].Childs.Select(engine => searchPluginFromEngine(engine, searchJsonPath(true), name)).FirstOrDefault(plugin => plugin.IsDefault && plugin.Template.Length > 0);
            }

            internal static SearchPlugin getDefaultSearchPlugin()
            {
                return getDefaultSearchPlugin_SearchJSON_mozlz4() ?? getDefaultSearchPlugin_SearchJSON();
            }

            /// <summary>The engine the prefs name as the user's choice, when it is listed.</summary>
            internal static SearchPlugin getUserSearchPlugin()
            {
                string name = getDefaultSearchPluginName();
                return name.Length == 0 ? null : getSearchPlugins().FirstOrDefault(plugin => plugin.ShortName.Equals(name, StringComparison.OrdinalIgnoreCase));
            }

            /// <summary>Removes the engine (by name) from the engines' file; a removed current engine leaves none current.</summary>
            internal static bool deleteSearchPlugin(SearchPlugin plugin)
            {
                bool compressed;
                JSONNode root = JSON.Parse(readSearchJson(out compressed));
                JSONNode engines = root == null ? null : root["engines"];
                bool deleted = false;
                for (int i = engines == null || plugin.ShortName.Length == 0 ? -1 : engines.Count - 1; i >= 0; i--)
                {
                    if (jsonText(engines[i], "_name").Equals(plugin.ShortName, StringComparison.OrdinalIgnoreCase))
                    {
                        engines.Remove(i);
                        deleted = true;
                    }
                }
                if (!deleted) { return false; }
                if (jsonText(root["metaData"], "current").Equals(plugin.ShortName, StringComparison.OrdinalIgnoreCase)) { root["metaData"].RemoveNode("current"); }
                return writeSearchJson(root.ToString(), compressed);
            }

            /// <summary>Adds the engine (replacing one of that name) to the engines' file and makes it current.</summary>
            internal static bool setSearchPlugin(string name, string searchURL)
            {
                bool compressed;
                JSONNode root = JSON.Parse(readSearchJson(out compressed));
                if (root == null || root["engines"] == null) { return false; }
                deleteSearchPlugin(new SearchPlugin { ShortName = name });
                root = JSON.Parse(readSearchJson(out compressed));
                JSONNode engine = JSON.Parse("{\"_urls\":[{}]}");
                engine["_name"] = name;
                engine["_urls"][0]["_url"] = searchURL;
                root["engines"].Add(engine);
                if (root["metaData"] == null) { root["metaData"] = JSON.Parse("{}"); }
                root["metaData"]["current"] = name;
                return writeSearchJson(root.ToString(), compressed);
            }
        }
    }
}
