using System;
using System.IO;
using Microsoft.Win32;

namespace Reason.rsEngine.Utilities
{
    internal sealed partial class WebBrowserUtils
    {
        /// <summary>
        /// The web browsers the program knows. Its callers spell them three ways; the other
        /// spellings share the values, so they compare equal.
        /// </summary>
        internal enum WebBrowsers
        {
            InternetExplorer = 0,
            Firefox = 1,
            Chrome = 2,
            MicrosoftEdge = 3,
            IE = InternetExplorer,
            FIREFOX = Firefox,
            CHROME = Chrome,
            EDGE = MicrosoftEdge,
            MozillaFirefox = Firefox,
            GoogleChrome = Chrome,
        }

        private const string appPathsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\";

        /// <summary>The browser that opens web links for this user; Internet Explorer when none is chosen.</summary>
        internal static WebBrowsers getDefaultWebBrowser()
        {
            string progId = RegistryUtils.GetRegistryValue(Registry.CurrentUser, @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice", "ProgId").ToLower();
            if (progId.Contains("chrome")) { return WebBrowsers.Chrome; }
            if (progId.Contains("firefox")) { return WebBrowsers.Firefox; }
            if (progId.Contains("edge")) { return WebBrowsers.MicrosoftEdge; }
            return WebBrowsers.InternetExplorer;
        }

        internal static bool isIE_Current() { return InternetExplorer.isInstalledInternetExplorer(); }
        internal static bool isMozilla_Firefox_Current() { return Firefox.isInstalledMozillaFirefox(); }
        internal static bool isGoogle_Chrome_Current() { return Chrome.isInstalledGoogleChrome(); }
        internal static bool isMicrosoft_Edge_Current() { return MicrosoftEdge.isInstalledMicrosoftEdge(); }

        /// <summary>The program file registered for the executable name (user first, then machine), or "".</summary>
        private static string getAppPath(string executable)
        {
            string path = RegistryUtils.GetRegistryValue(Registry.CurrentUser, appPathsKey + executable, "");
            if (path.Length == 0) { path = RegistryUtils.GetRegistryValue(Registry.LocalMachine, appPathsKey + executable, ""); }
            return path.Trim('"');
        }

        /// <summary>
        /// Makes the search engine (its name and search URL, "{searchTerms}" standing for the
        /// words) the default of the browser. True when it was written.
        /// </summary>
        internal static bool setSearchProvider(WebBrowsers browser, string name, string searchURL)
        {
            switch (browser)
            {
                case WebBrowsers.InternetExplorer: return InternetExplorer.setSearchScope(name, searchURL);
                case WebBrowsers.MicrosoftEdge: return MicrosoftEdge.setSearchScope(name, searchURL);
                case WebBrowsers.Chrome: return Chrome.setSearchProvider(name, searchURL);
                case WebBrowsers.Firefox: return Firefox.setSearchPlugin(name, searchURL);
            }
            return false;
        }

        /// <summary>The member's text, "" when the node or the member is missing.</summary>
        private static string jsonText(JSONUtils.JSONNode node, string key)
        {
            return node == null || node[key] == null ? "" : node[key].Value;
        }

        /// <summary>Writes a search scope (IE's layout) under the key and makes it the default.</summary>
        private static bool writeSearchScope(string scopesKey, string name, string searchURL)
        {
            string id = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            return RegistryUtils.SetRegistryValue(Registry.CurrentUser, scopesKey + id, "DisplayName", name)
                && RegistryUtils.SetRegistryValue(Registry.CurrentUser, scopesKey + id, "URL", searchURL)
                && RegistryUtils.SetRegistryValue(Registry.CurrentUser, scopesKey, "DefaultScope", id);
        }
    }

    /// <summary>The path helpers the browser utilities use on file paths held as text.</summary>
    internal static class WebBrowserPathExtensions
    {
        internal static bool FileExists(this string path)
        {
            return File.Exists(path);
        }

        /// <summary>The folder that holds the file.</summary>
        internal static string FilePath(this string path)
        {
            return Path.GetDirectoryName(path) ?? "";
        }

        internal static string FileParent(this string path)
        {
            DirectoryInfo parent = Directory.GetParent(path);
            return parent == null ? "" : parent.FullName;
        }

        /// <summary>The first of the two names, taken inside the folder, that is a file; else "".</summary>
        internal static string FileCombine(this string folder, string first, string second)
        {
            foreach (string name in new[] { first, second })
            {
                string path = Path.Combine(folder, name);
                if (File.Exists(path)) { return path; }
            }
            return "";
        }

        internal static void SaveError(this Exception error, string where)
        {
            LogManager.logError("rsEngine", "WebBrowserUtils", where, "[WARN]", error);
        }
    }
}
