using System;
using Microsoft.Win32;
using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{
    /// <summary>
    /// The engine's side of the Unchecky component installed with the program: its Windows
    /// service, started and stopped through ServiceUtils, and the Unchecky installs that are not
    /// the program's own. An Unchecky installed on its own keeps the key SOFTWARE\Unchecky in
    /// HKLM; one that another product installed names that product in the key's InstalledBy value.
    /// </summary>
    public static class UncheckyManager
    {
        private const string UNINSTALL_KEY = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\Unchecky";
        private const string UNINSTALL_KEY_WOW64 = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\Unchecky";
        private const string PRODUCT_KEY = "SOFTWARE\\Unchecky";
        private const string PRODUCT_KEY_WOW64 = "SOFTWARE\\Wow6432Node\\Unchecky";
        private const string INSTALLED_BY_VALUE = "InstalledBy";
        private const string SERVICE_NAME = "unchecky";

        /// <summary>True while startUnchecky brings the component up.</summary>
        public static bool IsUncheckyInstalling { get; private set; }

        private static bool productKeyExists(out string installedBy)
        {
            string key = RegistryUtils.RegistryKeyExists(Registry.LocalMachine, PRODUCT_KEY) ? PRODUCT_KEY
                : RegistryUtils.RegistryKeyExists(Registry.LocalMachine, PRODUCT_KEY_WOW64) ? PRODUCT_KEY_WOW64 : "";
            installedBy = key.Length > 0 ? RegistryUtils.GetRegistryValue(Registry.LocalMachine, key, INSTALLED_BY_VALUE) : "";
            return key.Length > 0;
        }

        /// <summary>An Unchecky the user installed on its own.</summary>
        public static bool isStandaloneUncheckyInstalled()
        {
            string installedBy;
            return productKeyExists(out installedBy) && installedBy.Length == 0;
        }

        /// <summary>An Unchecky that another product installed.</summary>
        public static bool isUncheckyInstalledRCS()
        {
            string installedBy;
            return productKeyExists(out installedBy) && installedBy.Length > 0;
        }

        public static bool isUncheckyRunning()
        {
            return ServiceUtils.isServiceRunning(SERVICE_NAME);
        }

        /// <summary>Starts the component's service; false, logged, when it could not.</summary>
        public static bool startUnchecky(bool wait)
        {
            IsUncheckyInstalling = true;
            try
            {
                return ServiceUtils.serviceStart(SERVICE_NAME);
            }
            finally
            {
                IsUncheckyInstalling = false;
            }
        }

        public static bool stopUnchecky(bool wait)
        {
            return ServiceUtils.serviceStop(SERVICE_NAME);
        }

        /// <summary>
        /// Runs the uninstaller that the component's Uninstall entry names, elevated; false when
        /// there is no entry or it could not start.
        /// </summary>
        public static bool uninstallUncheckyAlraVia()
        {
            try
            {
                string command = RegistryUtils.GetRegistryValue(Registry.LocalMachine, UNINSTALL_KEY, "UninstallString");
                if (command.Length == 0)
                    command = RegistryUtils.GetRegistryValue(Registry.LocalMachine, UNINSTALL_KEY_WOW64, "UninstallString");
                if (command.Length == 0)
                    return false;
                string path;
                string arguments;
                FileSystemUtils.resolveFilePathArguments(command, out path, out arguments);
                return ProcessesUtils.executeProcessElevated(path, arguments, System.Diagnostics.ProcessWindowStyle.Hidden);
            }
            catch (Exception error)
            {
                LogManager.logError("rsEngine", "UncheckyManager", "uninstallUncheckyAlraVia", "", error);
                return false;
            }
        }
    }
}
