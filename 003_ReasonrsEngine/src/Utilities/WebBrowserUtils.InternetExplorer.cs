using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Reason.rsEngine.Utilities
{
    internal sealed partial class WebBrowserUtils
    {
        /// <summary>
        /// Internet Explorer's home pages, search scopes and new tab, read from and written to the
        /// registry.
        /// </summary>
        internal sealed partial class InternetExplorer
        {
            internal const string searchScopesPath = @"Software\Microsoft\Internet Explorer\SearchScopes\";
            private const string mainPath = @"Software\Microsoft\Internet Explorer\Main";
            private const string aboutURLsPath = @"Software\Microsoft\Internet Explorer\AboutURLs";
            private static readonly RegistryKey[] hives = { Registry.CurrentUser, Registry.LocalMachine };

            internal sealed class SearchScope
            {
                /// <summary>The scope's key name, a GUID.</summary>
                internal string ID = "";
                /// <summary>The display name, unless it is a resource reference ("@file,-id").</summary>
                internal string Name = "";
                internal string DisplayName = "";
                internal string URL = "";
                internal bool IsDefault;
            }

            internal static string filePathInternetExplorer() { return getAppPath("IEXPLORE.EXE"); }
            internal static string getPath_iiExplore_IE() { return filePathInternetExplorer(); }
            internal static bool isInstalledInternetExplorer() { return filePathInternetExplorer().Length > 0; }

            internal static string versionInternetExplorer()
            {
                string version = RegistryUtils.GetRegistryValue(Registry.LocalMachine, @"SOFTWARE\Microsoft\Internet Explorer", "svcVersion");
                return version.Length > 0 ? version : RegistryUtils.GetRegistryValue(Registry.LocalMachine, @"SOFTWARE\Microsoft\Internet Explorer", "Version");
            }

            /// <summary>
            /// Each start page (user, then machine) by where it is set: "hive\key\Start Page" or
            /// "hive\key\Secondary Start Pages\n".
            /// </summary>
            internal static Dictionary<string, string> getHomePageURLs_withPaths()
            {
                Dictionary<string, string> pages = new Dictionary<string, string>();
                foreach (RegistryKey hive in hives)
                {
                    string where = hive.Name + @"\" + mainPath + @"\";
                    string start = RegistryUtils.GetRegistryValue(hive, mainPath, "Start Page");
                    if (start.Length > 0) { pages[where + "Start Page"] = start; }
                    string[] secondary = RegistryUtils.getContent(hive, mainPath, "Secondary Start Pages") as string[] ?? new string[0];
                    for (int i = 0; i < secondary.Length; i++)
                    {
                        if (secondary[i].Length > 0) { pages[where + @"Secondary Start Pages\" + i] = secondary[i]; }
                    }
                }
                return pages;
            }

            internal static List<string> getHomePageURLs()
            {
                return getHomePageURLs_withPaths().Values.Distinct().ToList();
            }

            /// <summary>Removes the page wherever it is a start page. True when one was removed.</summary>
            internal static bool deleteHomePage(string url)
            {
                bool deleted = false;
                foreach (RegistryKey hive in hives)
                {
                    if (string.Equals(RegistryUtils.GetRegistryValue(hive, mainPath, "Start Page"), url, StringComparison.OrdinalIgnoreCase))
                    {
                        deleted |= RegistryUtils.DeleteRegistryValue(hive, mainPath, "Start Page");
                    }
                    string[] secondary = RegistryUtils.getContent(hive, mainPath, "Secondary Start Pages") as string[];
                    if (secondary != null && secondary.Any(page => string.Equals(page, url, StringComparison.OrdinalIgnoreCase)))
                    {
                        string[] kept = secondary.Where(page => !string.Equals(page, url, StringComparison.OrdinalIgnoreCase)).ToArray();
                        deleted |= RegistryUtils.SetRegistryValue(hive, mainPath, "Secondary Start Pages", kept, RegistryValueKind.MultiString);
                    }
                }
                return deleted;
            }

            internal static List<SearchScope> getSearchScopes()
            {
                return readSearchScopes(searchScopesPath);
            }

            /// <summary>The search scopes under the key (IE's layout, which Edge's storage shares).</summary>
            internal static List<SearchScope> readSearchScopes(string scopesKey)
            {
                List<SearchScope> scopes = new List<SearchScope>();
                string defaultScope = RegistryUtils.GetRegistryValue(Registry.CurrentUser, scopesKey, "DefaultScope");
                foreach (string id in RegistryUtils.EnumRegistryKeyNames(Registry.CurrentUser, scopesKey))
                {
                    SearchScope scope = new SearchScope();
                    scope.ID = id;
                    scope.DisplayName = RegistryUtils.GetRegistryValue(Registry.CurrentUser, scopesKey + id, "DisplayName");
                    scope.Name = scope.DisplayName.StartsWith("@") ? "" : scope.DisplayName;
                    scope.URL = RegistryUtils.GetRegistryValue(Registry.CurrentUser, scopesKey + id, "URL");
                    scope.IsDefault = string.Equals(id, defaultScope, StringComparison.OrdinalIgnoreCase);
                    scopes.Add(scope);
                }
                return scopes;
            }

            internal static SearchScope getDefaultSearchScope()
            {
                return getSearchScopes().FirstOrDefault(scope => scope.IsDefault);
            }

            /// <summary>
            /// Deletes the scope named by its ID or by its key path; when it was the default, no
            /// default remains. True when the scope was there.
            /// </summary>
            internal static bool deleteSearchScope(string scope)
            {
                string id = scope.TrimEnd('\\').Split('\\').Last();
                if (id.Length == 0 || !RegistryUtils.RegistryKeyExists(Registry.CurrentUser, searchScopesPath + id)) { return false; }
                if (string.Equals(RegistryUtils.GetRegistryValue(Registry.CurrentUser, searchScopesPath, "DefaultScope"), id, StringComparison.OrdinalIgnoreCase))
                {
                    RegistryUtils.DeleteRegistryValue(Registry.CurrentUser, searchScopesPath, "DefaultScope");
                }
                return RegistryUtils.DeleteRegistryKey(Registry.CurrentUser, searchScopesPath + id, true);
            }

            internal static bool setSearchScope(string name, string searchURL)
            {
                return writeSearchScope(searchScopesPath, name, searchURL);
            }

            /// <summary>The page a new tab opens, or "".</summary>
            internal static string getNewTabURL()
            {
                return RegistryUtils.GetRegistryValue(Registry.CurrentUser, aboutURLsPath, "Tabs");
            }

            /// <summary>Takes the new tab back to IE's own page: the user's value goes. True when one was set.</summary>
            internal static bool resetNewTab()
            {
                return RegistryUtils.DeleteRegistryValue(Registry.CurrentUser, aboutURLsPath, "Tabs");
            }
        }
    }
}
