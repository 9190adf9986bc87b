using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace Reason.rsEngine
{
    /// <summary>The programs installed on this machine, read from the registry's uninstall keys.</summary>
    partial class ProgramsManager
    {
        private static readonly string[] uninstallRoots = { @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall" };

        /// <summary>One record per uninstall key that can be read; keys that cannot are left out.</summary>
        internal static List<Program> getInstalledPrograms()
        {
            List<Program> programs = new List<Program>();
            foreach (RegistryKey hive in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                foreach (string root in uninstallRoots)
                {
                    string[] keys;
                    try
                    {
                        using (RegistryKey rootKey = hive.OpenSubKey(root))
                        {
                            if (rootKey == null) continue;
                            keys = rootKey.GetSubKeyNames();
                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.logError("ProgramsManager", "ProgramsManager", "getInstalledPrograms", root, ex);
                        continue;
                    }
                    foreach (string key in keys)
                    {
                        try
                        {
                            Program program = new Program(hive, root, key);
                            if (program.DisplayName.Length > 0) programs.Add(program);
                        }
                        catch (Exception ex)
                        {
                            LogManager.logDebugEvent("ProgramsManager", "getInstalledPrograms: " + key + ": " + ex.Message);
                        }
                    }
                }
            }
            return programs;
        }

        /// <summary>When Windows was installed (its registry record), or the start of its epoch when unknown.</summary>
        internal static DateTime getWindowsInstallDate()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    object value = key == null ? null : key.GetValue("InstallDate");
                    if (value != null) return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(Convert.ToInt64(value)).ToLocalTime();
                }
            }
            catch { }
            return new DateTime(1970, 1, 1);
        }

        internal partial class Program
        {
            public string DisplayName = "", Publisher = "", UninstallString = "", QuietUninstallString = "", RegHive = "", RegRootKey = "", RegKey = "";
            public string UninstallFilePath = "", UninstallArguments = "", ProductCode = "", DisplayVersion = "", HelpLink = "", InstallSource = "";
            public string URLInfoAbout = "", URLUpdateInfo = "", Language = "", DisplayIcon = "", InstallLocation = "", ExeFilePath = "";
            public string MSILocalPackage = "", MSIPackageCache = "", MSIPackage = "";
            public long EstimatedSize;
            public DateTime InstallDate = DateTime.MinValue;

            public string Name { get { return DisplayName; } }
        }
    }

    internal static class NativeMethods
    {
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern int MsiGetProductInfo(string product, string property, StringBuilder valueBuffer, ref int length);
    }
}
