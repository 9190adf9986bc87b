/*
 * Checks the search providers, home pages and new-tab pages set in Internet Explorer, Google
 * Chrome and Mozilla Firefox against the loaded signatures, and returns a detection for each risky
 * URL that is not excluded. Each URL goes to SignatureManager.getRisk_Provider, and any result
 * other than Clean is turned into a browser-object path with createPath. That path is checked
 * against Exclusions before a ScanDetectionObject is added. The browsers are scanned in a fixed
 * order, IE then Chrome then Firefox, so detections come back in that order. The internal overload
 * runs the same scan with debug logging off.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

using Reason;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

using static Reason.rsEngine.Utilities.WebBrowserUtils;
using static Reason.rsEngine.Utilities.WebBrowserUtils.InternetExplorer;
using static Reason.rsEngine.Utilities.WebBrowserUtils.Chrome;
using static Reason.rsEngine.Utilities.WebBrowserUtils.Firefox;

namespace Reason.rsEngine
{
    static partial class ScanManager
    {
        /// <summary>
        /// Collects browser detections and, when debugging is true, appends one trace line per
        /// checked URL and one per detection to sbDebugResults. The builder is only appended to,
        /// never cleared or replaced, so the caller's earlier contents are kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static List<ScanDetectionObject> scanSignaturePaths(bool debugging, ref StringBuilder sbDebugResults)
        {
            // The list is created outside the try, so if an exception stops the scan partway, the
            // detections found before it are still returned.
            List<ScanDetectionObject> detections = new List<ScanDetectionObject>();
            try
            {
                // If no signatures are loaded, no browser is touched and an empty list is
                // returned.
                if (SignatureManager.isSignaturesLoaded())
                {
                    if (InternetExplorer.isInstalledInternetExplorer())
                    {
                        List<SearchScope> ieSearchScopes = InternetExplorer.getSearchScopes();
                        // An empty scope list skips straight to the IE home page check below.
                        if (ieSearchScopes.Count > 0)
                        {
                            foreach (SearchScope searchScope in ieSearchScopes)
                            {
                                // The trace line shows time, browser, object type, scope name and
                                // URL, and ends with ": ". A matching DETECTED line follows only
                                // if the URL is flagged and not excluded.
                                if (debugging) { sbDebugResults.AppendLine(DateTime.Now.ToLongTimeString() + ": " + WebBrowsers.InternetExplorer.ToString() + ": " + ScanDetectionObject.DetectionBrowserObject.ObjectTypes.Search.ToString() + ": " + searchScope.Name + ": " + searchScope.URL + ": "); }
                                string fingerprint = string.Empty;
                                string provider = string.Empty;
                                // The risk comes from the scope's URL, not its name, and
                                // getRisk_Provider also fills provider with the matched provider
                                // name.
                                ScanObject.Risks risk = SignatureManager.getRisk_Provider(searchScope.URL, out fingerprint, out provider);
                                if (risk != ScanObject.Risks.Clean)
                                {
                                    // The signature's provider name is kept only when it equals
                                    // Provider.AUTO_EN or Provider.AUTO_ES. Any other match is
                                    // shown under the scope's own DisplayName instead.
                                    provider = provider == Provider.AUTO_EN || provider == Provider.AUTO_ES ? provider : searchScope.DisplayName;
                                    // The scope ID, provider and URL are built into the path, and
                                    // the same path is the key used for exclusions. Changing these
                                    // arguments changes which stored exclusions still match.
                                    string path = ScanDetectionObject.DetectionBrowserObject.createPath(WebBrowsers.InternetExplorer, ScanDetectionObject.DetectionBrowserObject.ObjectTypes.Search, searchScope.ID, provider, searchScope.URL, false);
                                    // An excluded path is dropped without any trace line, even
                                    // when debugging is on.
                                    if (!Exclusions.isExcluded(new Exclusions.Exclusion(ScanDetectionObject.ObjectTypes.BrowserObject, path)))
                                    {
                                        ScanDetectionObject so = new ScanDetectionObject();
                                        so.DetectionObjectPath = path;
                                        so.ObjectType = ScanDetectionObject.ObjectTypes.BrowserObject;
                                        // If provider is empty, the scope name is cleaned up
                                        // instead. For example, "My Search.com." loses its space
                                        // to give "MySearch.com.", then loses ".com" to give
                                        // "MySearch.", and TrimEnd removes the trailing dot to
                                        // give "MySearch". The leading newline and " - " put each
                                        // name on its own indented line.
                                        so.DetectionName = Environment.NewLine + " - " + (provider.Length > 0 ? provider : searchScope.Name.Replace(" ", "").Replace("~", "").Replace(".com", "")).TrimEnd(new char[] { '.' });
                                        so.Risk = risk;
                                        detections.Add(so);
                                        if (debugging) { sbDebugResults.AppendLine(DateTime.Now.ToLongTimeString() + ": " + path + ": DETECTED"); }
                                    }
                                }
                            }
                        }

                        // Every IE home page URL is checked on its own, so several start pages can
                        // each give a separate detection.
                        List<string> ieHomePageURLs = InternetExplorer.getHomePageURLs();
                        if (ieHomePageURLs.Count > 0)
                        {
                            foreach (string homePageURL in ieHomePageURLs)
                            {
                                // Blank or whitespace-only entries are skipped before any
                                // signature lookup.
                                if (homePageURL.Trim().Length > 0)
                                {
                                    if (debugging) { sbDebugResults.AppendLine(DateTime.Now.ToLongTimeString() + ": " + WebBrowsers.InternetExplorer.ToString() + ": " + ScanDetectionObject.DetectionBrowserObject.ObjectTypes.HomePage.ToString() + ": " + homePageURL + ": "); }
                                    string fingerprint = string.Empty;
                                    string provider = string.Empty;
                                    ScanObject.Risks risk = SignatureManager.getRisk_Provider(homePageURL, out fingerprint, out provider);
                                    if (risk != ScanObject.Risks.Clean)
                                    {
                                        // Home pages have no identifier, so the ID is
                                        // String.Empty. Here the provider from the signature is
                                        // passed as is, with no AUTO_EN/AUTO_ES filtering.
                                        string path = ScanDetectionObject.DetectionBrowserObject.createPath(WebBrowsers.InternetExplorer, ScanDetectionObject.DetectionBrowserObject.ObjectTypes.HomePage, String.Empty, provider, homePageURL, false);
                                        if (!Exclusions.isExcluded(new Exclusions.Exclusion(ScanDetectionObject.ObjectTypes.BrowserObject, path)))
                                        {
                                            ScanDetectionObject so = new ScanDetectionObject();
                                            so.DetectionObjectPath = path;
                                            so.ObjectType = ScanDetectionObject.ObjectTypes.BrowserObject;
                                            // All home page detections share this fixed name, so
                                            // they are told apart only by DetectionObjectPath.
                                            so.DetectionName = Environment.NewLine + " - HomePage Redirect";
                                            so.Risk = risk;
                                            detections.Add(so);
                                            if (debugging) { sbDebugResults.AppendLine(DateTime.Now.ToLongTimeString() + ": " + path + ": DETECTED"); }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (Chrome.isInstalledGoogleChrome())
                    {
                        // There is no Count check here. An empty list just makes the loop do
                        // nothing.
                        List<SearchProvider> chromeSearchProviders = Chrome.getSearchProviders();
                        foreach (SearchProvider searchProvider in chromeSearchProviders)
                        {
                            // Chrome trace lines also include the provider's Source next to its
                            // name and search URL.
                            if (debugging) { sbDebugResults.AppendLine(DateTime.Now.ToLongTimeString() + ": " + WebBrowsers.GoogleChrome.ToString() + ": " + ScanDetectionObject.DetectionBrowserObject.ObjectTypes.Search.ToString() + ": " + searchProvider.Name + ": " + searchProvider.Source + ": " + searchProvider.SearchURL + ": "); }
                            string fingerprint = string.Empty;
                            string provider = string.Empty;
                            ScanObject.Risks risk = SignatureManager.getRisk_Provider(searchProvider.SearchURL, out fingerprint, out provider);
                            if (risk != ScanObject.Risks.Clean)
                            {
                                // Same rule as for IE: the signature's name is kept only for
                                // AUTO_EN or AUTO_ES, otherwise the provider's Name is used.
                                provider = provider == Provider.AUTO_EN || provider == Provider.AUTO_ES ? provider : searchProvider.Name;
                                // The provider Name is used as the object ID, so two providers
                                // with the same name and URL build the same path.
                                string path = ScanDetectionObject.DetectionBrowserObject.createPath(WebBrowsers.GoogleChrome, ScanDetectionObject.DetectionBrowserObject.ObjectTypes.Search, searchProvider.Name, provider, searchProvider.SearchURL, false);
                                if (!Exclusions.isExcluded(new Exclusions.Exclusion(ScanDetectionObject.ObjectTypes.BrowserObject, path)))
                                {
                                    ScanDetectionObject so = new ScanDetectionObject();
                                    so.DetectionObjectPath = path;
                                    so.ObjectType = ScanDetectionObject.ObjectTypes.BrowserObject;
                                    // Unlike the IE case, the name always comes from the provider
                                    // and no trailing dot is trimmed. For example, "Safe
                                    // Search~1.com" becomes "SafeSearch1".
                                    so.DetectionName = Environment.NewLine + " - " + searchProvider.Name.Replace(" ", "").Replace("~", "").Replace(".com", "");
                                    so.Risk = risk;
                                    detections.Add(so);
                                    if (debugging) { sbDebugResults.AppendLine(DateTime.Now.ToLongTimeString() + ": " + path + ": DETECTED"); }
                                }
                            }
                        }


                        List<string> chromeHomePageURLs = Chrome.getHomePageURLs();
                        if (chromeHomePageURLs.Count > 0)
                        {
                            foreach (string homePageURL in chromeHomePageURLs)
                            {
                                // Same blank-entry filter as the IE home pages.
                                if (homePageURL.Trim().Length > 0)
                                {
                                    if (debugging) { sbDebugResults.AppendLine(DateTime.Now.ToLongTimeString() + ": " + WebBrowsers.GoogleChrome.ToString() + ": " + ScanDetectionObject.DetectionBrowserObject.ObjectTypes.HomePage.ToString() + ": " + homePageURL + ": "); }
                                    string fingerprint = string.Empty;
                                    string provider = string.Empty;
                                    ScanObject.Risks risk = SignatureManager.getRisk_Provider(homePageURL, out fingerprint, out provider);
                                    if (risk != ScanObject.Risks.Clean)
                                    {
                                        string path = ScanDetectionObject.DetectionBrowserObject.createPath(WebBrowsers.GoogleChrome, ScanDetectionObject.DetectionBrowserObject.ObjectTypes.HomePage, String.Empty, provider, homePageURL, false);
                                        if (!Exclusions.isExcluded(new Exclusions.Exclusion(ScanDetectionObject.ObjectTypes.BrowserObject, path)))
                                        {
                                            ScanDetectionObject so = new ScanDetectionObject();
                                            so.DetectionObjectPath = path;
                                            so.ObjectType = ScanDetectionObject.ObjectTypes.BrowserObject;
                                            so.DetectionName = Environment.NewLine + " - HomePage Redirect";
                                            so.Risk = risk;
                                            detections.Add(so);
                                            if (debugging) { sbDebugResults.AppendLine(DateTime.Now.ToLongTimeString() + ": " + path + ": DETECTED"); }
                                        }
                                    }
                                }
                            }
                        }

                        // New-tab pages are checked only for Chrome. IE and Firefox have no
                        // equivalent step here.
                        List<NewTab> chromeNewTabs = Chrome.getNewTabs();
                        foreach (NewTab newTab in chromeNewTabs)
                        {
                            if (debugging) { sbDebugResults.AppendLine(DateTime.Now.ToLongTimeString() + ": " + WebBrowsers.GoogleChrome.ToString() + ": " + ScanDetectionObject.DetectionBrowserObject.ObjectTypes.NewTab.ToString() + ": " + newTab.URL + ": " + newTab.Source + ": " + newTab.URL + ": "); }
                            string fingerprint = string.Empty;
                            string provider = string.Empty;
                            ScanObject.Risks risk = SignatureManager.getRisk_Provider(newTab.URL, out fingerprint, out provider);
                            if (risk != ScanObject.Risks.Clean)
                            {
                                // When the signature's name is not AUTO_EN or AUTO_ES, the new-tab
                                // URL itself becomes the provider. The URL therefore fills the ID,
                                // provider and URL slots of the path below.
                                provider = provider == Provider.AUTO_EN || provider == Provider.AUTO_ES ? provider : newTab.URL;
                                string path = ScanDetectionObject.DetectionBrowserObject.createPath(WebBrowsers.GoogleChrome, ScanDetectionObject.DetectionBrowserObject.ObjectTypes.NewTab, newTab.URL, provider, newTab.URL, false);
                                if (!Exclusions.isExcluded(new Exclusions.Exclusion(ScanDetectionObject.ObjectTypes.BrowserObject, path)))
                                {
                                    ScanDetectionObject so = new ScanDetectionObject();
                                    so.DetectionObjectPath = path;
                                    so.ObjectType = ScanDetectionObject.ObjectTypes.BrowserObject;
                                    so.DetectionName = Environment.NewLine + " - New Tab Redirect";
                                    so.Risk = risk;
                                    detections.Add(so);
                                    if (debugging) { sbDebugResults.AppendLine(DateTime.Now.ToLongTimeString() + ": " + path + ": DETECTED"); }
                                }
                            }
                        }
                    }

                    // Firefox is checked last. Its search plugins are looked up by template first,
                    // then its single home page.
                    if (Firefox.isInstalledMozillaFirefox())
                    {
                        List<SearchPlugin> firefoxSearchPlugins = Firefox.getSearchPlugins();
                        if (firefoxSearchPlugins.Count > 0)
                        {
                            foreach (SearchPlugin plugin in firefoxSearchPlugins)
                            {
                                if (debugging) { sbDebugResults.AppendLine(DateTime.Now.ToLongTimeString() + ": " + WebBrowsers.MozillaFirefox.ToString() + ": " + ScanDetectionObject.DetectionBrowserObject.ObjectTypes.Search.ToString() + ": " + plugin.ShortName + ": " + plugin.Source + ": " + plugin.Template + ": "); }
                                string fingerprint = string.Empty;
                                string provider = string.Empty;
                                ScanObject.Risks risk = SignatureManager.getRisk_Provider(plugin.Template, out fingerprint, out provider);
                                // A plugin whose Template is Clean gets a second chance through
                                // its SearchForm URL. The fingerprint and provider from the second
                                // lookup replace those of the first.
                                if (risk == ScanObject.Risks.Clean)
                                {
                                    risk = SignatureManager.getRisk_Provider(plugin.SearchForm, out fingerprint, out provider);
                                }
                                if (risk != ScanObject.Risks.Clean)
                                {
                                    // The plugin's FilePath is its ID, and its ShortName is used
                                    // in place of the signature's provider. The path always
                                    // records Template, even when only SearchForm was flagged.
                                    string path = ScanDetectionObject.DetectionBrowserObject.createPath(WebBrowsers.MozillaFirefox, ScanDetectionObject.DetectionBrowserObject.ObjectTypes.Search, plugin.FilePath, plugin.ShortName, plugin.Template, false);
                                    if (!Exclusions.isExcluded(new Exclusions.Exclusion(ScanDetectionObject.ObjectTypes.BrowserObject, path)))
                                    {
                                        ScanDetectionObject so = new ScanDetectionObject();
                                        so.DetectionObjectPath = path;
                                        so.ObjectType = ScanDetectionObject.ObjectTypes.BrowserObject;
                                        // The short name is cleaned in order: spaces, "~", ".xml",
                                        // ".00", ".com". For example, "my~search.com.xml" becomes
                                        // "mysearch.com.xml", then "mysearch.com", then
                                        // "mysearch".
                                        so.DetectionName = Environment.NewLine + " - (" + plugin.ShortName.Replace(" ", "").Replace("~", "").Replace(".xml", "").Replace(".00", "").Replace(".com", "");
                                        so.Risk = risk;
                                        detections.Add(so);
                                        if (debugging) { sbDebugResults.AppendLine(DateTime.Now.ToLongTimeString() + ": " + path + ": DETECTED"); }
                                    }
                                }
                            }
                        }

                        // Firefox gives back one home page string rather than a list, so at most
                        // one Firefox home page detection is made.
                        string firefoxHomePageURL = Firefox.getHomePageURL();
                        // Trim is called directly on the returned string, so a null value would
                        // throw and be caught below, ending the scan.
                        if (firefoxHomePageURL.Trim().Length > 0)
                        {
                            if (debugging) { sbDebugResults.AppendLine(DateTime.Now.ToLongTimeString() + ": " + WebBrowsers.MozillaFirefox.ToString() + ": " + ScanDetectionObject.DetectionBrowserObject.ObjectTypes.Search.ToString() + ": " + firefoxHomePageURL + ": "); }
                            string fingerprint = string.Empty;
                            string provider = string.Empty;
                            ScanObject.Risks risk = SignatureManager.getRisk_Provider(firefoxHomePageURL, out fingerprint, out provider);
                            if (risk != ScanObject.Risks.Clean)
                            {
                                // Built the same way as the IE and Chrome home page paths, with an
                                // empty ID and the signature's provider.
                                string path = ScanDetectionObject.DetectionBrowserObject.createPath(WebBrowsers.MozillaFirefox, ScanDetectionObject.DetectionBrowserObject.ObjectTypes.HomePage, String.Empty, provider, firefoxHomePageURL, false);
                                if (!Exclusions.isExcluded(new Exclusions.Exclusion(ScanDetectionObject.ObjectTypes.BrowserObject, path)))
                                {
                                    ScanDetectionObject so = new ScanDetectionObject();
                                    so.DetectionObjectPath = path;
                                    so.ObjectType = ScanDetectionObject.ObjectTypes.BrowserObject;
                                    so.DetectionName = Environment.NewLine + " - HomePage Redirect";
                                    so.Risk = risk;
                                    detections.Add(so);
                                    if (debugging) { sbDebugResults.AppendLine(DateTime.Now.ToLongTimeString() + ": " + path + ": DETECTED"); }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) 
            {
                // Any exception from the browser utilities, signature lookups or exclusion checks
                // ends up here. It is logged with a leading newline before the message, and every
                // check after the failing one is skipped.
                LogManager.logError("error", Manager.CurrentVersion, Encoding.Default.GetString(new byte[] { 0xa9, 0x14, 0x61, 0x17, 0x11, 0x3b, 0x5f, 0x29, 0x1f, 0x21, 0x60, 0x20, 0x61, 0x20, 0x7f, 0x30, 0x71, 0x3a, 0x4f, 0x2f, 0x40, 0x38, }), Environment.NewLine + ex.Message, ex);
            }

            // The list is never null. It is empty when signatures are not loaded, when nothing is
            // flagged, or when the first check fails.
            return detections;
        }

        /// <summary>
        /// The entry point used by the rest of the scanner. It runs the full browser scan without
        /// tracing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<ScanDetectionObject> scanSignaturePaths(ScanResults currentScanResults)
        {
            // A builder is needed to satisfy the ref parameter. With debugging false nothing is
            // written to it, and it is discarded once the call returns.
            StringBuilder sbDebugResults = new StringBuilder("");
            return scanSignaturePaths(false, ref sbDebugResults);
        }
    }
}
