/*
 * Holds fixed file and directory paths in static fields, which the static constructor assigns
 * before any of them is first read.
 */
namespace Reason.garraRen
{
    class Constants
    {
        #region Internal Fields

        internal static string LOGGER_EXECUTABLE_PATH;
        internal static string REASON_LOGS_DIRECTORY;
        internal static string REASON_LOGS_SERVER;
        internal static string BF_LOGS_DIRECTORY;
        internal static string BF_LOGS_SERVER;
        internal static string UPDATER_EXECUTABLE_PATH;

        #endregion Internal Fields

        #region Constructor

        /// <summary>
        /// Executable names are relative, so they resolve against the working directory; log paths
        /// are absolute and end in a separator, so file names can be appended directly.
        /// </summary>
        static Constants()
        {
            LOGGER_EXECUTABLE_PATH = @"bfLogger_New.exe";

            REASON_LOGS_DIRECTORY = "C:\\Reason.Back-Log\\";

            REASON_LOGS_SERVER = "C:\\echnAn20\\bin\\logs\\";

            BF_LOGS_DIRECTORY = "C:\\Reason.Back-Log\\";

            BF_LOGS_SERVER = "C:\\CalreNix.el\\Logs\\";

            UPDATER_EXECUTABLE_PATH = "RSLicenseManager.exe";
        }

        #endregion Constructor
    }
}
