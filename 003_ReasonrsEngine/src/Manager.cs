using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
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

        /// <summary>The running build: its number and the date it is valid until (release builds do not expire).</summary>
        public static class VersionInfo
        {
            public static int BuildNumber
            {
                get { return (Assembly.GetEntryAssembly() ?? typeof(Manager).Assembly).GetName().Version.Build; }
            }

            public static DateTime ValidUntil
            {
                get { return DateTime.MaxValue; }
            }
        }

        /// <summary>True once enableSelfProtection has guarded this process.</summary>
        public static bool IsSelfProtected { get; private set; }

        private static readonly string[] privileges = { "SeDebugPrivilege", "SeBackupPrivilege", "SeRestorePrivilege", "SeTakeOwnershipPrivilege", "SeShutdownPrivilege" };

        /// <summary>
        /// Enables the token privileges the engine uses on other processes and locked files. Off
        /// Windows the calls are not there: the failure is logged and false returned.
        /// </summary>
        public static bool enablePrivileges()
        {
            try
            {
                IntPtr token;
                if (!NativeMethods.OpenProcessToken(Process.GetCurrentProcess().Handle, NativeMethods.TOKEN_ADJUST_PRIVILEGES | NativeMethods.TOKEN_QUERY, out token))
                {
                    return false;
                }
                try
                {
                    bool all = true;
                    foreach (string privilege in privileges)
                    {
                        NativeMethods.TOKEN_PRIVILEGES state = new NativeMethods.TOKEN_PRIVILEGES { PrivilegeCount = 1, Attributes = NativeMethods.SE_PRIVILEGE_ENABLED };
                        all &= NativeMethods.LookupPrivilegeValue(null, privilege, out state.Luid)
                            && NativeMethods.AdjustTokenPrivileges(token, false, ref state, 0, IntPtr.Zero, IntPtr.Zero);
                    }
                    return all;
                }
                finally
                {
                    NativeMethods.CloseHandle(token);
                }
            }
            catch (Exception error) when (error is DllNotFoundException || error is EntryPointNotFoundException)
            {
                LogManager.logError("rsEngine", "Manager", "enablePrivileges", "", error);
                return false;
            }
        }

        /// <summary>
        /// Denies everyone the right to end, suspend or write into this process, in front of its
        /// other access rules. Off Windows the calls are not there: the failure is logged and
        /// false returned.
        /// </summary>
        public static bool enableSelfProtection()
        {
            try
            {
                IntPtr process = Process.GetCurrentProcess().Handle;
                uint needed;
                NativeMethods.GetKernelObjectSecurity(process, NativeMethods.DACL_SECURITY_INFORMATION, new byte[0], 0, out needed);
                byte[] buffer = new byte[needed];
                if (!NativeMethods.GetKernelObjectSecurity(process, NativeMethods.DACL_SECURITY_INFORMATION, buffer, needed, out needed))
                {
                    return false;
                }
                RawSecurityDescriptor descriptor = new RawSecurityDescriptor(buffer, 0);
                descriptor.DiscretionaryAcl.InsertAce(0, new CommonAce(AceFlags.None, AceQualifier.AccessDenied, NativeMethods.PROCESS_GUARDED_RIGHTS,
                    new SecurityIdentifier(WellKnownSidType.WorldSid, null), false, null));
                byte[] updated = new byte[descriptor.BinaryLength];
                descriptor.GetBinaryForm(updated, 0);
                IsSelfProtected = NativeMethods.SetKernelObjectSecurity(process, NativeMethods.DACL_SECURITY_INFORMATION, updated);
                return IsSelfProtected;
            }
            catch (Exception error) when (error is DllNotFoundException || error is EntryPointNotFoundException)
            {
                LogManager.logError("rsEngine", "Manager", "enableSelfProtection", "", error);
                return false;
            }
        }

        private static class NativeMethods
        {
            internal const uint TOKEN_ADJUST_PRIVILEGES = 0x0020;
            internal const uint TOKEN_QUERY = 0x0008;
            internal const uint SE_PRIVILEGE_ENABLED = 0x0002;
            internal const uint DACL_SECURITY_INFORMATION = 0x0004;
            // PROCESS_TERMINATE | PROCESS_VM_WRITE | PROCESS_SUSPEND_RESUME
            internal const int PROCESS_GUARDED_RIGHTS = 0x0001 | 0x0020 | 0x0800;

            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            internal struct TOKEN_PRIVILEGES
            {
                public uint PrivilegeCount;
                public long Luid;
                public uint Attributes;
            }

            [DllImport("advapi32.dll", SetLastError = true)]
            internal static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

            [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            internal static extern bool LookupPrivilegeValue(string systemName, string name, out long luid);

            [DllImport("advapi32.dll", SetLastError = true)]
            internal static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, bool disableAllPrivileges, ref TOKEN_PRIVILEGES newState, uint bufferLength, IntPtr previousState, IntPtr returnLength);

            [DllImport("advapi32.dll", SetLastError = true)]
            internal static extern bool GetKernelObjectSecurity(IntPtr handle, uint securityInformation, byte[] securityDescriptor, uint length, out uint lengthNeeded);

            [DllImport("advapi32.dll", SetLastError = true)]
            internal static extern bool SetKernelObjectSecurity(IntPtr handle, uint securityInformation, byte[] securityDescriptor);

            [DllImport("kernel32.dll", SetLastError = true)]
            internal static extern bool CloseHandle(IntPtr handle);
        }
    }
}
