using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Reason.rsEngine.Utilities
{
    /// <summary>Facts about this machine and the running user.</summary>
    public static class SystemUtils
    {
        [StructLayout(LayoutKind.Sequential)]
        private class MEMORYSTATUSEX
        {
            public uint dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GlobalMemoryStatusEx([In, Out] MEMORYSTATUSEX buffer);

        /// <summary>A System Restore point (WMI); false where System Restore is not available.</summary>
        public static bool createRestorePoint(string description)
        {
            try
            {
                using (System.Management.ManagementClass restore = new System.Management.ManagementClass(@"\\.\root\default", "SystemRestore", null))
                {
                    System.Management.ManagementBaseObject input = restore.GetMethodParameters("CreateRestorePoint");
                    input["Description"] = description;
                    input["RestorePointType"] = 12;
                    input["EventType"] = 100;
                    return Convert.ToInt32(restore.InvokeMethod("CreateRestorePoint", input, null)["ReturnValue"]) == 0;
                }
            }
            catch (Exception ex)
            {
                LogManager.logError("SystemUtils", "SystemUtils", "createRestorePoint", description, ex);
                return false;
            }
        }

        public static bool is64Bit()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>True when the process runs with administrator rights (root off Windows).</summary>
        public static bool isRunAsAdmin()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        /// <summary>Installed memory in bytes (kernel32 on Windows, /proc/meminfo elsewhere); 0 when unknown.</summary>
        public static long GetSystemTotalPhysicalMemory()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                MEMORYSTATUSEX status = new MEMORYSTATUSEX();
                return GlobalMemoryStatusEx(status) ? (long)status.ullTotalPhys : 0;
            }
            if (File.Exists("/proc/meminfo"))
            {
                foreach (string line in File.ReadAllLines("/proc/meminfo"))
                {
                    if (line.StartsWith("MemTotal:"))
                    {
                        string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        return long.Parse(parts[1], CultureInfo.InvariantCulture) * 1024;
                    }
                }
            }
            return 0;
        }
    }
}
