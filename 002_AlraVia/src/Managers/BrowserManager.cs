using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Reason.rsEngine;
using static Reason.rsEngine.Utilities.WebBrowserUtils;

namespace AlraVia.Managers
{
    /// <summary>
    /// The web browsers' search-provider reset: the dialog that asks which provider to use
    /// (frmResetBrowsers) and the reset that makes it each browser's default search.
    /// </summary>
    internal static partial class BrowserManager
    {
        /// <summary>
        /// The choices of the reset dialog. None is a chosen "no provider", Cancel a dismissed
        /// dialog; HomePages and Skip name steps of the reset the dialog does not offer.
        /// </summary>
        internal enum ResetBrowserProviders
        {
            None,
            Yahoo,
            Bing,
            Google,
            Cancel,
            HomePages,
            Skip
        }

        /// <summary>The browser's name as the program shows and logs it: the engine's, which its detection paths hold.</summary>
        internal static string GetBrowserDisplayName(WebBrowsers browser)
        {
            return ScanManager.ScanDetectionObject.DetectionBrowserObject.browserName(browser);
        }

        /// <summary>
        /// Shows the reset dialog over owner and returns the provider chosen: message heads the
        /// dialog (its own prompt when shorter than six characters), cancel offers the Cancel
        /// button, risk uses the risk colours. ok and caption have no place in the dialog.
        /// </summary>
        internal static ResetBrowserProviders PromptResetBrowserProvider(object owner, List<WebBrowsers> browsers, string message, string ok, bool cancel, string caption, bool risk)
        {
            using (frmResetBrowsers form = new frmResetBrowsers(browsers, message ?? "", ok, cancel, risk))
            {
                Program.PopForm(form, owner, false, true, true);
                return form.SelectedResetBrowserProvider;
            }
        }

        /// <summary>The reset dialog for one browser (the Browser control's Remove).</summary>
        internal static ResetBrowserProviders ResetBrowser(object owner, WebBrowsers browser, object message, object ok, bool cancel, object caption, bool risk)
        {
            return PromptResetBrowserProvider(owner, new List<WebBrowsers> { browser }, (string)message, (string)ok, cancel, (string)caption, risk);
        }

        /// <summary>
        /// Makes the provider the browser's default search. The choices that name no provider
        /// (None, Cancel, HomePages, Skip) change nothing and give false.
        /// </summary>
        internal static bool ResetBrowser(ResetBrowserProviders provider, WebBrowsers browser)
        {
            string name;
            string url;
            switch (provider)
            {
                case ResetBrowserProviders.Yahoo:
                    name = "Yahoo";
                    url = "https://search.yahoo.com/search?p={searchTerms}";
                    break;
                case ResetBrowserProviders.Bing:
                    name = "Bing";
                    url = "https://www.bing.com/search?q={searchTerms}";
                    break;
                case ResetBrowserProviders.Google:
                    name = "Google";
                    url = "https://www.google.com/search?q={searchTerms}";
                    break;
                default:
                    return false;
            }
            try
            {
                return setSearchProvider(browser, name, url);
            }
            catch (Exception ex)
            {
                LogManager.logError("BrowserManager", "BrowserManager", "ResetBrowser", GetBrowserDisplayName(browser), ex);
                return false;
            }
        }

        /// <summary>Resets each browser of the list to the provider.</summary>
        internal static void ResetBrowsers(ResetBrowserProviders provider, List<WebBrowsers> browsers)
        {
            foreach (WebBrowsers browser in browsers)
            {
                ResetBrowser(provider, browser);
            }
        }

        internal static void ResetWebBrowsers(ResetBrowserProviders provider, List<WebBrowsers> browsers)
        {
            ResetBrowsers(provider, browsers);
        }
    }
}
