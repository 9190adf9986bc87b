using System;

namespace Reason.rsEngine.Utilities
{
    /// <summary>Windows versions as major * 100 + minor; the spellings the callers use share a value.</summary>
    public enum WindowsVersion
    {
        WindowsXP = 501,
        WinXP = 501,
        WindowsXp = 501,
        WindowsVista = 600,
        Windows7 = 601,
        Windows8 = 602,
        Win8 = 602,
        Windows10 = 1000
    }

    /// <summary>
    /// Compares the running Windows version. Off Windows there is no Windows version to be too
    /// old: the system counts as newer than every listed one, and it has no UAC.
    /// </summary>
    public static class OSVersion
    {
        private static bool isWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        private static int current
        {
            get
            {
                if (!isWindows)
                {
                    return int.MaxValue;
                }
                Version version = Environment.OSVersion.Version;
                return version.Major * 100 + version.Minor;
            }
        }

        public static bool IsBelow(WindowsVersion version)
        {
            return current < (int)version;
        }

        public static bool IsBelowOrEqual(WindowsVersion version)
        {
            return current <= (int)version;
        }

        public static bool IsAbove(WindowsVersion version)
        {
            return current > (int)version;
        }

        public static bool IsAboveOrEqual(WindowsVersion version)
        {
            return current >= (int)version;
        }

        /// <summary>User Account Control exists from Windows Vista on.</summary>
        public static bool HasUac
        {
            get { return isWindows && IsAboveOrEqual(WindowsVersion.WindowsVista); }
        }
    }
}
