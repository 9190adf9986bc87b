using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace Reason.rsEngine.Utilities
{
    internal sealed partial class WebBrowserUtils
    {
        /// <summary>
        /// Microsoft Edge's settings in the registry: the home button page in the user's Edge
        /// storage, the start pages set by policy ("&lt;url&gt;&lt;url&gt;", user or machine) and
        /// the search scopes in the storage (laid out as Internet Explorer's).
        /// </summary>
        internal sealed partial class MicrosoftEdge
        {
            private const string storagePath = @"Software\Classes\Local Settings\Software\Microsoft\Windows\CurrentVersion\AppContainer\Storage\microsoft.microsoftedge_8wekyb3d8bbwe\MicrosoftEdge";
            private const string mainPath = storagePath + @"\Main";
            private const string searchScopesPath = storagePath + @"\SearchScopes\";
            private const string policyPath = @"Software\Policies\Microsoft\MicrosoftEdge\Internet Settings";
            private static readonly RegistryKey[] hives = { Registry.CurrentUser, Registry.LocalMachine };

            internal sealed class SearchScope
            {
                internal string ID = "";
                internal string Name = "";
                internal string URL = "";
                internal bool IsDefault;
            }

            internal static string filePathMicrosoftEdge() { return getAppPath("msedge.exe"); }
            internal static string getPath_Edge() { return filePathMicrosoftEdge(); }

            internal static bool isInstalledMicrosoftEdge()
            {
                return filePathMicrosoftEdge().Length > 0 || RegistryUtils.RegistryKeyExists(Registry.CurrentUser, storagePath);
            }

            /// <summary>The start pages set by policy, user first.</summary>
            internal static List<string> getHomePageURLs()
            {
                List<string> pages = new List<string>();
                foreach (RegistryKey hive in hives)
                {
                    string value = RegistryUtils.GetRegistryValue(hive, policyPath, "ProvisionedHomePages");
                    MatchCollection bracketed = Regex.Matches(value, "<([^>]*)>");
                    IEnumerable<string> urls = bracketed.Count > 0 ? bracketed.Cast<Match>().Select(match => match.Groups[1].Value) : new[] { value };
                    pages.AddRange(urls.Select(url => url.Trim()).Where(url => url.Length > 0 && !pages.Contains(url)));
                }
                return pages;
            }

            internal static string getHomeButtonPage()
            {
                return RegistryUtils.GetRegistryValue(Registry.CurrentUser, mainPath, "HomeButtonPage");
            }

            internal static string getDefHPUrl() { return getHomeButtonPage(); }
            internal static string getURLFrom_registryHKCU() { return getHomeButtonPage(); }

            /// <summary>Removes the start pages set by policy. True when there were any.</summary>
            internal static bool resetHomePages()
            {
                bool deleted = false;
                foreach (RegistryKey hive in hives)
                {
                    deleted |= RegistryUtils.DeleteRegistryValue(hive, policyPath, "ProvisionedHomePages");
                }
                return deleted;
            }

            internal static bool deleteHomeButtonPage()
            {
                return RegistryUtils.DeleteRegistryValue(Registry.CurrentUser, mainPath, "HomeButtonPage");
            }

            internal static List<SearchScope> getSearchScopes()
            {
                return InternetExplorer.readSearchScopes(searchScopesPath).Select(scope => new SearchScope { ID = scope.ID, Name = scope.Name, URL = scope.URL, IsDefault = scope.IsDefault }).ToList();
            }

            internal static SearchScope getDefaultSearchScope()
            {
                return getSearchScopes().FirstOrDefault(scope => scope.IsDefault);
            }

            /// <summary>Removes all the search scopes, so Edge goes back to its own. True when there were any.</summary>
            internal static bool resetSearchScopes()
            {
                return RegistryUtils.RegistryKeyExists(Registry.CurrentUser, searchScopesPath) && RegistryUtils.DeleteRegistryKey(Registry.CurrentUser, searchScopesPath, true);
            }

            internal static bool setSearchScope(string name, string searchURL)
            {
                return writeSearchScope(searchScopesPath, name, searchURL);
            }
        }
    }
}
