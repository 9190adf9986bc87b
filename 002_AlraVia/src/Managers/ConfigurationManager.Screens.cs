namespace AlraVia.Managers
{
    /// <summary>The configuration under the names the results screen reads it by.</summary>
    internal partial class ConfigurationManager
    {
        internal static LicenseModes GetLicenseMode() { return getLicenseMode(); }
        internal static bool IsBrowserResetEnabled() { return EnableBrowserReset; }
        internal static bool isResetBrowsersEnabled() { return EnableBrowserReset; }
    }
}
