using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Reason.rsEngine
{
    /// <summary>
    /// The engine service's exchange folder: the ENGINE_SERVICE_FOLDER setting, else EngineService
    /// in the engine's data folder. Requests and replies are files there (stubs/EngineService
    /// answers them here).
    /// </summary>
    internal static class Config
    {
        internal static string get_rF5_logging_dir()
        {
            string folder = Settings.getSettingString("ENGINE_SERVICE_FOLDER");
            return folder.Length > 0 ? folder : ScanManager.getDataPath("EngineService");
        }
    }

    partial class EngineServiceManager
    {
        /// <summary>Whether the engine service is set up here and answers.</summary>
        internal static bool isEngineServiceIninitialized()
        {
            bool restartFailed;
            return Manager.GE_SETUP && CommunicationClientManager.checkEngineCommunications(false, out restartFailed);
        }

        internal static partial class CommunicationClientManager
        {
            // A request file's extension; replies are .txt, which the client watches.
            internal const string FILE_SYNC = "req";

            private static FileSystemWatcher fileWatcherClientListenerSync;
            private static bool runningClientListenerSync;
            private static Dictionary<long, string> synctokens;
            private static readonly ExpiringList failed_sendMessageToEngineSync = new ExpiringList();

            /// <summary>This client's mark before each request it sends: its process id.</summary>
            internal static string ClientID { get { return "CLIENT" + Process.GetCurrentProcess().Id + ":"; } }

            /// <summary>Whether the client listens for the service's replies.</summary>
            internal static bool IsActive { get { return runningClientListenerSync; } }

            /// <summary>Stops listening; with shutdownService the service is asked to shut down first.</summary>
            internal static void stop(bool shutdownService)
            {
                if (shutdownService && IsActive)
                {
                    bool failed;
                    sendMessageToEngineSync(Manager.shutdownmessage, out failed);
                }
                if (fileWatcherClientListenerSync != null)
                {
                    fileWatcherClientListenerSync.EnableRaisingEvents = false;
                    fileWatcherClientListenerSync.Dispose();
                    fileWatcherClientListenerSync = null;
                }
                runningClientListenerSync = false;
            }

            /// <summary>Asks the service how it is; when it does not answer and restart, asks it to restart.</summary>
            internal static bool checkEngineCommunications(bool restart, out bool restartFailed)
            {
                restartFailed = false;
                bool failed;
                if (sendMessageToEngineSync(Manager.getcommunicationinformation, out failed).Length > 0 && !failed)
                {
                    failed_sendMessageToEngineSync.Clear();
                    return true;
                }
                if (restart)
                {
                    restartFailed = sendMessageToEngineSync(Manager.restartrf2message, out failed).Length == 0 || failed;
                }
                return false;
            }

            /// <summary>Keys that count until their time is up.</summary>
            internal class ExpiringList
            {
                private readonly Dictionary<string, DateTime> items = new Dictionary<string, DateTime>();

                private void dropExpired()
                {
                    foreach (string key in items.Where(i => i.Value <= DateTime.Now).Select(i => i.Key).ToList()) items.Remove(key);
                }

                internal void add(string key, DateTime expires) { lock (items) { items[key] = expires; } }
                internal bool ContainsKey(string key) { lock (items) { dropExpired(); return items.ContainsKey(key); } }
                internal int Count() { lock (items) { dropExpired(); return items.Count; } }
                internal void Clear() { lock (items) { items.Clear(); } }
            }
        }
    }
}
