using System;
using System.IO;

namespace Reason.rsEngine
{
    /// <summary>
    /// The engine's log: errors and debug events are appended as lines to one text file under
    /// the user's local application data (Logs\engine.log).
    /// </summary>
    public static class LogManager
    {
        public const string REPORT_ERROR = "Error";
        public const string OBJECT_SbUserControl = "SbUserControl";

        private static readonly object logLock = new object();

        public static string LogFilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AlraVia", "Logs", "engine.log");
            }
        }

        private static void write(string kind, string text)
        {
            try
            {
                lock (logLock)
                {
                    string path = LogFilePath;
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + kind + "] " + text + Environment.NewLine);
                }
            }
            catch (IOException)
            {
                // logging never stops the caller
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        public static void logError(string manager, string className, string method, string type, Exception error)
        {
            write("ERROR", manager + " | " + className + " | " + method + " | " + type + " | " + (error != null ? error.ToString() : ""));
        }

        public static void logDebugEvent(string source, string message)
        {
            write("DEBUG", source + " | " + message);
        }

        public static void debugLog(string source, string method, string type, string message, Exception error)
        {
            write("DEBUG", source + " | " + method + " | " + type + " | " + message + " | " + (error != null ? error.ToString() : ""));
        }

        public static void LogException(Exception error, string where)
        {
            logError("", "", where, "", error);
        }
    }
}
