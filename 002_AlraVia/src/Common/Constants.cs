namespace AlraVia.Common
{
    /// <summary>Names of the values the program keeps in its registry key (RegistryUtils.GetRegValue).</summary>
    internal static class Constants
    {
        internal const string strTrue = "True";
        internal const string strFalse = "False";
        internal const string strQuietMode = "QuietMode";
        internal const string strOOBEQuietMode = "OOBEQuietMode";
        internal const string strOOBEQuietModeTime = "OOBEQuietModeTime";
    }
}

namespace AlraVia
{
    /// <summary>Flags the program keeps in its registry key.</summary>
    internal static class RegistryKeys
    {
        internal const string RebootRequired = "RebootRequired";
        internal const string SafeModeRebootRequired = "SafeModeRebootRequired";
        internal const string ProtectionActivated = "ProtectionActivated";
        internal const int FlagValue = 1;
    }

    /// <summary>Settings of the main window.</summary>
    internal static class ConfigKeys
    {
        internal const string TrayCloseNoticeShown = "TRAY_CLOSE_NOTICE_SHOWN";
        internal const int TrayCloseNoticeShownValue = 1;
    }
}
