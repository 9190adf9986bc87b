using System;
using System.Security.Principal;

namespace Reason.rsEngine.Utilities
{
    /// <summary>Facts about this machine and the running user.</summary>
    public static class SystemUtils
    {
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
    }
}
