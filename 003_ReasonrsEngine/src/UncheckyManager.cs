using System;
using Microsoft.Win32;
using Reason.rsEngine.Utilities;

namespace Reason.rsEngine
{
    /// <summary>The engine's side of the Unchecky component installed with the program.</summary>
    public static class UncheckyManager
    {
        private const string UNINSTALL_KEY = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\Unchecky";
        private const string UNINSTALL_KEY_WOW64 = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\Unchecky";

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
