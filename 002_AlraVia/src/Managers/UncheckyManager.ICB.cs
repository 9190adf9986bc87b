using System;
using System.IO;
using Microsoft.Win32;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

namespace AlraVia.Managers
{
    internal partial class UncheckyManager
    {
        /// <summary>
        /// Removes the helper an ICB install runs at log-on: its Run values in both registry views
        /// and its running processes.
        /// </summary>
        internal static void uninstallUncheckyICB(bool waitForExit)
        {
            try
            {
                ProcessesUtils.killProcessByFilePath(Path.Combine(Manager.CurrentDirectory, Program.ICB_HELPER_FILE), waitForExit, false);
                RegistryUtils.DeleteRegistryValue(Registry.LocalMachine, Program.REG_ICB_RUN_KEY, Program.REG_ICB_RUN_VALUE);
                RegistryUtils.DeleteRegistryValue(Registry.LocalMachine, Program.REG_ICB_RUN_KEY_WOW64, Program.REG_ICB_RUN_VALUE);
            }
            catch (Exception e)
            {
                LogManager.logError(Program.moduleName, "UncheckyManager", "uninstallUncheckyICB", "", e);
            }
        }

        internal static void eTWVpTsJg1() { DeleteUninstallRegistryKeys(); }

        internal static void xThViyFXRC(bool recheck) { WriteUninstallRegistryKeys(recheck); }
    }
}
