using System.Diagnostics;
using System.IO;
using AlraVia.Managers;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

namespace AlraVia
{
    /// <summary>
    /// What Main's uninstall and upgrade modes call: the product's uninstaller and the report and
    /// upgrade pages. Each is a setting; by default the uninstaller lies beside the program and
    /// the pages are on the API server (the API_SERVER setting, the stand-in stubs/ApiServer here).
    /// </summary>
    static partial class Program
    {
        internal const string SETTING_UNINSTALLER = "UNINSTALLER";
        internal const string SETTING_REPORT_PAGE_URL = "REPORT_PAGE_URL";
        internal const string SETTING_UPGRADE_PAGE_URL = "UPGRADE_PAGE_URL";

        /// <summary>The page and source that the report page is opened with after a post-scan offer.</summary>
        internal const string TASK_SCHEDULER_HTTP_POST_SCAN_REPORT = "postscanreport";
        internal const string URL_PARAM_PAGE = "&page=";
        internal const string URL_PARAM_PAGE_SOURCE = "&from=";

        /// <summary>A page's language: the placeholder in its address becomes "&lt;language&gt;/".</summary>
        internal const string URL_LANGUAGE_PLACEHOLDER = "{LANGUAGE}";
        internal const string URL_LANGUAGE_PARAM = "";
        internal const string URL_LANGUAGE_SUFFIX = "/";

        /// <summary>The product's uninstaller: the setting's path, else uninstall.exe; Main joins it to the program's folder.</summary>
        internal static string UNCHECKY_UNINSTALLER
        {
            get { return settingOr(SETTING_UNINSTALLER, "uninstall.exe"); }
        }

        /// <summary>The upgrade page; Main adds the UUID and the install's parameters.</summary>
        internal static string UPGRADE_PAGE_URL
        {
            get { return settingOr(SETTING_UPGRADE_PAGE_URL, APIManager.serverURL() + URL_LANGUAGE_PLACEHOLDER + "upgrade?uuid="); }
        }

        /// <summary>The report page; getReportUrl adds the UUID, the install's parameters, the page and its source.</summary>
        internal static string REPORT_PAGE_URL
        {
            get { return settingOr(SETTING_REPORT_PAGE_URL, APIManager.serverURL() + URL_LANGUAGE_PLACEHOLDER + "page?uuid="); }
        }

        private static string settingOr(string setting, string defaultValue)
        {
            string value = Settings.getSettingString(setting);
            return value.Length > 0 ? value : defaultValue;
        }

        /// <summary>Starts the product's uninstaller elevated.</summary>
        internal static void runUninstall()
        {
            ProcessesUtils.executeProcessElevated(Path.Combine(Manager.CurrentDirectory, UNCHECKY_UNINSTALLER), "", ProcessWindowStyle.Normal);
        }

        /// <summary>
        /// The report page for the page and source given, built as the upgrade page is: the UUID,
        /// the install's partner, source and referrer, then the page and its source; the language
        /// goes in when one is known.
        /// </summary>
        internal static string getReportUrl(string page, string source)
        {
            string url = string.Concat(REPORT_PAGE_URL, Manager.UUID, URL_PARAM_PARTNER, Settings.getSettingString(SETTING_INSTALL_PARTNER_NAME),
                URL_PARAM_SOURCE, Settings.getSettingString(SETTING_INSTALL_SOURCE_FRIENDID), URL_PARAM_REFERRER, Settings.getSettingString(SETTING_REFERRER),
                URL_PARAM_PAGE, page, URL_PARAM_PAGE_SOURCE, source);
            if (LanguageManager.CurrentLanguage.Length > 0)
            {
                url = url.Replace(URL_LANGUAGE_PLACEHOLDER, URL_LANGUAGE_PARAM
                    + LanguageManager.CurrentLanguage.ToLower().Replace(MainConfiguration.LANGUAGE_CODE_ENGLISH_DOWNLOAD_UPGRADE, MainConfiguration.LANGUAGE_CODE_ENGLISH_NO_DOWNLOAD_UPGRADE)
                    + URL_LANGUAGE_SUFFIX);
            }
            return completeUrl(url);
        }

        /// <summary>The last step of every page address: a language placeholder still in it (no language known) is dropped.</summary>
        internal static string completeUrl(string url)
        {
            return url.Replace(URL_LANGUAGE_PLACEHOLDER, "");
        }
    }
}
