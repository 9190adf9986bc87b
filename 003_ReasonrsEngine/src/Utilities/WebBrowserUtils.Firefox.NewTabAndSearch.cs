/*
 * Reads Firefox settings from the profile's user.js as plain text to find the new-tab page URL and
 * the default search engine name, and resets the new-tab preferences when the URL is not allowed.
 * getNewTabURL supplies the URL to both existsNewTab and resetNewTab, and getActiveSearchPlugin
 * works through the user, default and listed plugins in turn. Each method first checks
 * Manager.isInitialized and gives back an empty string, false or null when that check fails.
 * Preference values are found by searching for quoted preference names in the file text; the file
 * is not parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;

namespace Reason.rsEngine.Utilities {

    /// <summary>
    /// Provides information and tasks related to Internet web browsers.
    /// </summary>
    internal sealed partial class WebBrowserUtils {

        /// <summary>
        /// Provides information and tasks related to the Mozilla Firefox web browser.
        /// </summary>
        internal sealed partial class Firefox {

            /// <summary>
            /// Returns an empty string when the manager is not initialized, when user.js is missing
            /// or empty, when neither preference has a value, or when an exception is thrown (the
            /// exception is logged).
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static String getNewTabURL() {
                if (!Manager.isInitialized(true, "getNewTabURL"))
                    return "";

                String strResult = "";

                try {
                    // user.js in the profile Firefox starts with.
                    String strFile = profileFile("user.js");
                    if (File.Exists(strFile)) {
                        String strFileBuffer = File.ReadAllText(strFile, Encoding.UTF8);
                        if (strFileBuffer.Length > 0) {
                            strResult = getPreferenceValue(strFileBuffer, "browser.newtab.url");
                            // browser.newtab.url takes priority, and custom-newtabpage-url is used
                            // only when the first key gives an empty value.
                            if (strResult.Length == 0 && getPreferenceValue(strFileBuffer, "custom-newtabpage-url").Length > 0)
                                strResult = getPreferenceValue(strFileBuffer, "custom-newtabpage-url");
                        }
                    }
                } catch (Exception excpError) {
                    EventLogManager.writeException("rsEngine", "WebBrowserUtils.Firefox", "getNewTabURL", "[WARN] (NoInlining)", excpError);
                }

                return strResult;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Boolean existsNewTab(String match) {
                if (!Manager.isInitialized(true, "existsNewTab"))
                    return false;

                Boolean blnResult = false;
                try {
                    blnResult = getNewTabURL().ToLower().Contains(match.ToLower());
                } catch (Exception excpError) {
                    EventLogManager.writeException("rsEngine", "WebBrowserUtils.Firefox", "existsNewTab", "[WARN] (NoInlining)", excpError);
                }

                return blnResult;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Boolean resetNewTab() {
                // Firefox startup and new tabs
                if (!Manager.isInitialized(true, "resetNewTab"))
                    return false;

                // The result means different things on different paths: true when no URL is set,
                // so nothing needs resetting; false when the URL is allowed; otherwise true only
                // if resetting browser.newtab.url succeeded.
                Boolean blnResult = false;
                try {
                    String strFile = getNewTabURL();
                    /* IS NULL OR EMPTY */
                    if (strFile.Length == 0)
                        return true;

                    // An allowed URL returns false, so callers cannot tell "left alone" apart from
                    // a failed reset by the return value alone.
                    if (isAllowedNewTabURL(strFile))
                        return false;

                    if (resetPreference("browser.newtab.url", true)) {
                        blnResult = true;
                        // The event records the URL that was replaced, which is read before either
                        // reset runs.
                        EventLogManager.writeEvent(new EventLogManager.EventLog("New Tab page reset", strFile, "Mozilla Firefox", "Browser Settings", 0, 0, 0, 0, 0, 0, 0, ""));
                    }

                    // custom-newtabpage-url is reset whether or not the first reset succeeded, and
                    // its result does not affect the return value.
                    resetPreference("custom-newtabpage-url", true);
                } catch (Exception excpError) {
                    EventLogManager.writeException("rsEngine", "WebBrowserUtils.Firefox", "resetNewTab", "[WARN] (NoInlining)", excpError);
                }

                return blnResult;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static String getDefaultSearchPluginName() {
                if (!Manager.isInitialized(true, "getDefaultSearchPluginName"))
                    return "";

                String strResult = "";

                String strFile = profileFile("user.js");
                if (!File.Exists(strFile))
                    return strResult;

                String strFileBuffer = File.ReadAllText(strFile, Encoding.UTF8);
                if (strFileBuffer.Length <= 0)
                    return strResult;

                // The filter needs the exact text of the quoted name, a comma, one space and an
                // opening quote, as in user_pref("browser.search.defaultenginename", "Bing"). A
                // line with different spacing will not match.
                String strFilter = "\"browser.search.defaultenginename\", \"";
                Int32 intStart = strFileBuffer.IndexOf(strFilter, StringComparison.CurrentCultureIgnoreCase);
                // A match at index 0 counts as not found. In a user_pref line the name comes after
                // user_pref(, so a real match does not start at 0.
                if (intStart <= 0) {
                    strFilter = "\"browser.search.selectedEngine\", \"";
                    intStart = strFileBuffer.IndexOf(strFilter, StringComparison.CurrentCultureIgnoreCase);
                }
                if (intStart > 0) {
                    // Using the example above, intStart moves to just after the opening quote of
                    // "Bing", intEnd finds the closing quote, and the substring is Bing. The
                    // intEnd > intStart test skips an empty value "".
                    intStart += strFilter.Length;
                    Int32 intEnd = strFileBuffer.IndexOf("\"", intStart);
                    if (intEnd > intStart)
                        strResult = strFileBuffer.Substring(intStart, intEnd - intStart);
                }

                // Second fallback: an engine key is taken from browser.search.order.1, or from
                // order.2 if order.1 is absent, and defaults to "Google". The display name is then
                // read from browser.search.<key>.name, or from .title if .name is absent. For
                // example, order.1 = "Bing" leads to a search for "browser.search.Bing.name", ".
                if (strResult.Length == 0) {
                    String strEngine = "Google";

                    strFilter = "\"browser.search.order.1\", \"";
                    intStart = strFileBuffer.IndexOf(strFilter, StringComparison.CurrentCultureIgnoreCase);
                    if (intStart <= 0) {
                        strFilter = "\"browser.search.order.2\", \"";
                        intStart = strFileBuffer.IndexOf(strFilter, StringComparison.CurrentCultureIgnoreCase);
                    }
                    if (intStart > 0) {
                        intStart += strFilter.Length;
                        Int32 intEnd = strFileBuffer.IndexOf("\"", intStart);
                        if (intEnd > intStart)
                            strEngine = strFileBuffer.Substring(intStart, intEnd - intStart);
                    }

                    if (strEngine.Length > 0) {
                        strFilter = "\"browser.search." + strEngine + ".name\", \"";
                        intStart = strFileBuffer.IndexOf(strFilter, StringComparison.CurrentCultureIgnoreCase);
                        if (intStart <= 0) {
                            strFilter = "\"browser.search." + strEngine + ".title\", \"";
                            intStart = strFileBuffer.IndexOf(strFilter, StringComparison.CurrentCultureIgnoreCase);
                        }
                        if (intStart > 0) {
                            intStart += strFilter.Length;
                            Int32 intEnd = strFileBuffer.IndexOf("\"", intStart);
                            if (intEnd > intStart)
                                strResult = strFileBuffer.Substring(intStart, intEnd - intStart);
                        }
                    }
                }

                // Third fallback: same lookup, but the key comes from browser.search.defaulturl or
                // browser.search.defaultenginename.1, again defaulting to "Google". Whatever value
                // is found is placed into the preference name unchanged.
                if (strResult.Length == 0) {
                    String strEngine = "Google";

                    strFilter = "\"browser.search.defaulturl\", \"";
                    intStart = strFileBuffer.IndexOf(strFilter, StringComparison.CurrentCultureIgnoreCase);
                    if (intStart <= 0) {
                        strFilter = "\"browser.search.defaultenginename.1\", \"";
                        intStart = strFileBuffer.IndexOf(strFilter, StringComparison.CurrentCultureIgnoreCase);
                    }
                    if (intStart > 0) {
                        intStart += strFilter.Length;
                        Int32 intEnd = strFileBuffer.IndexOf("\"", intStart);
                        if (intEnd > intStart)
                            strEngine = strFileBuffer.Substring(intStart, intEnd - intStart);
                    }

                    if (strEngine.Length > 0) {
                        strFilter = "\"browser.search." + strEngine + ".name\", \"";
                        intStart = strFileBuffer.IndexOf(strFilter, StringComparison.CurrentCultureIgnoreCase);
                        if (intStart <= 0) {
                            strFilter = "\"browser.search." + strEngine + ".title\", \"";
                            intStart = strFileBuffer.IndexOf(strFilter, StringComparison.CurrentCultureIgnoreCase);
                        }
                        if (intStart > 0) {
                            intStart += strFilter.Length;
                            Int32 intEnd = strFileBuffer.IndexOf("\"", intStart);
                            if (intEnd > intStart)
                                strResult = strFileBuffer.Substring(intStart, intEnd - intStart);
                        }
                    }
                }

                // Can be empty when none of the three searches finds a non-empty value. Exceptions
                // from reading the file are not caught here and reach the caller.
                return strResult;
            }

            /// <summary>
            /// Finds the search plugin currently in use by Firefox.
            /// </summary>
            /// <returns>
            /// The search plugin chosen by the user, or else the default search plugin.
            /// Failing that, the plugin flagged as default in the list returned by
            /// <see cref="getSearchPlugins"/>, or the only plugin in that list.
            /// Otherwise, <see langword="null"/> is returned.
            /// </returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static SearchPlugin getActiveSearchPlugin() {
                if (!Manager.isInitialized(true, "getActiveSearchPlugin"))
                    return null;

                SearchPlugin objPlugin = getUserSearchPlugin();
                if (objPlugin != null)
                    return objPlugin;

                objPlugin = getDefaultSearchPlugin();
                if (objPlugin != null)
                    return objPlugin;

                // Reached only when neither the user plugin nor the default plugin lookup returns
                // a plugin.
                List<SearchPlugin> lstPlugins = getSearchPlugins();
                if (lstPlugins != null && lstPlugins.Count > 0) {
                    // The first plugin flagged IsDefault, in list order, wins, even when several
                    // are flagged.
                    foreach (SearchPlugin plugin in lstPlugins) {
                        if (plugin.IsDefault)
                            return plugin;
                    }

                    /* EXPECTED */
                    if (lstPlugins.Count == 1)
                        return lstPlugins.FirstOrDefault();
                }

                // Returned when the list is null or empty, or when it has two or more plugins and
                // none of them is flagged as default.
                return null;
            }

        }

    }

}
