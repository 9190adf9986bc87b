using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{
    /// <summary>
    /// Engine state shared by the program, the engine and the subscription manager: the product,
    /// the machine's UUID, versions and paths, the debug flag, and the initialisation gate that
    /// every licence-relevant call checks first (it stays closed until initialize is given the
    /// key derived from this machine's UUID).
    /// </summary>
    public static class Manager
    {
        public enum Products
        {
            AlraviaMonitoring
        }

        // Messages of the engine-service file exchange (EngineServiceManager).
        public const string shutdownmessage = "shutdown";
        public const string getcommunicationinformation = "getcommunicationinformation";
        public const string restartrf2message = "restartrf2";

        private const string SETTING_UUID = "UUID";
        private static readonly object uuidLock = new object();
        private static bool initialized;
        private static string currentClientVersion;

        /// <summary>Product code, compared upper-cased against the subscription resources.</summary>
        public static string Product { get; set; } = "";

        public static bool DebugMode { get; set; }

        /// <summary>True once the engine service is set up on this machine; none runs here.</summary>
        public static bool GE_SETUP { get; set; }

        /// <summary>
        /// The machine's identity: created on first use and kept in the settings, so it stays the
        /// same across runs.
        /// </summary>
        public static string UUID
        {
            get
            {
                lock (uuidLock)
                {
                    string uuid = Settings.getSettingString(SETTING_UUID);
                    if (uuid.Length == 0)
                    {
                        uuid = Guid.NewGuid().ToString().ToUpperInvariant();
                        Settings.setSetting(SETTING_UUID, uuid);
                    }
                    return uuid;
                }
            }
        }

        public static string CurrentPath
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                return entry != null ? entry.Location : Process.GetCurrentProcess().MainModule.FileName;
            }
        }

        public static string CurrentDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }

        public static string CurrentVersion
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly() ?? typeof(Manager).Assembly;
                return entry.GetName().Version.ToString();
            }
        }

        /// <summary>The version the program reports to the servers; the engine's own by default.</summary>
        public static string CurrentClientVersion
        {
            get { return currentClientVersion ?? CurrentVersion; }
            set { currentClientVersion = value; }
        }

        // Identity values sent with API requests; an install writes them into the settings.
        public static string APIKEY
        {
            get { return Settings.getSettingString("APIKEY"); }
        }

        public static string getWBSID()
        {
            return Settings.getSettingString("WBSID");
        }

        public static string getAFFID()
        {
            return Settings.getSettingString("AFFID");
        }

        public static void setProduct(Products product)
        {
            Product = product.ToString();
        }

        /// <summary>
        /// Opens the gate when key is the MD5 of this machine's UUID (what the program passes);
        /// any other key leaves the engine uninitialised.
        /// </summary>
        public static bool initialize(string key)
        {
            initialized = !string.IsNullOrEmpty(key) && string.Equals(key, StringUtils.createMD5Hash(UUID), StringComparison.OrdinalIgnoreCase);
            if (!initialized)
            {
                LogManager.logDebugEvent("Manager", "initialize: the key does not match this machine.");
            }
            return initialized;
        }

        public static bool isInitialized(bool log, string caller)
        {
            if (!initialized && log)
            {
                LogManager.logDebugEvent("Manager", "Not initialized: " + caller);
            }
            return initialized;
        }
    }
}
