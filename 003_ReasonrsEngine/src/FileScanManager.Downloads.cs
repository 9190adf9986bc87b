using System;
using System.Collections.Generic;

namespace Reason.rsEngine
{
    /// <summary>A file a browser downloaded: where it is, where it came from and when.</summary>
    public class DownloadedFile
    {
        public string FilePath = "";
        public string URL = "";
        public DateTime DownloadDate;
    }

    /// <summary>
    /// The download records the browsers keep. Each browser keeps them in its own database
    /// (Chrome's History and Firefox's places.sqlite are SQLite files, Internet Explorer's and the
    /// Windows security center's are Windows stores), which this build has no reader for, so every
    /// list is empty and the scans take downloads from the Downloads folder walk instead.
    /// </summary>
    internal static class MSEUtils
    {
        internal static List<DownloadedFile> getDownloadFiles() { return new List<DownloadedFile>(); }
    }

    /// <summary>Which browsers' download records the scans read: the DOWNLOADS_FROM_* settings, on unless "False".</summary>
    internal static class Globals
    {
        internal static class settings
        {
            internal static class Read
            {
                internal static class BrowserSupport
                {
                    internal static bool getDownloadsFromInternetExplorer { get { return Settings.getSettingString("DOWNLOADS_FROM_INTERNETEXPLORER") != "False"; } }
                    internal static bool getDownloadsFromChrome { get { return Settings.getSettingString("DOWNLOADS_FROM_CHROME") != "False"; } }
                    internal static bool getDownloadsFromFirefox { get { return Settings.getSettingString("DOWNLOADS_FROM_FIREFOX") != "False"; } }
                }
            }
        }
    }
}

namespace Reason.rsEngine.Utilities
{
    partial class WebBrowserUtils
    {
        partial class InternetExplorer
        {
            internal static List<DownloadedFile> getDownloadsInternetExplorer() { return new List<DownloadedFile>(); }
        }

        partial class Chrome
        {
            internal static List<DownloadedFile> getDownloadsGoogleChrome() { return new List<DownloadedFile>(); }
        }

        partial class Firefox
        {
            internal static List<DownloadedFile> getDownloadsMozillaFirefox() { return new List<DownloadedFile>(); }
        }
    }
}
