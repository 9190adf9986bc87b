namespace AlraVia
{
    /// <summary>
    /// The program's command-line arguments. An argument matches by a case-insensitive prefix
    /// (Program.ArgumentExists), and the text after the prefix is its value (GetArgumentValue), so
    /// SHOW is given as /show=&lt;path to scan&gt;.
    /// </summary>
    internal static class AlraviaArguments
    {
        internal const string UNINSTALL_FROM_UI = "/uninstallfromui";
        internal const string UNINSTALL_POST_SCAN = "/uninstallpostscan";
        internal const string UNINSTALL_LATE = "/uninstalllate";
        internal const string UPGRADE_FROM_UI = "/upgradefromui";
        internal const string DELAYED_START = "/delayedstart";
        internal const string SHOW = "/show=";
        internal const string SCHEDULED_SCAN = "/scheduledscan";
        internal const string RUN_HIDDEN = "/hidden";
        internal const string SCAN_NOW = "/scannow";
        internal const string BUY_NOW = "/buynow";
        internal const string SUBSCRIBE_NOW = "/subscribenow";
        internal const string OOBE = "/oobe";
        internal const string SKIP_TRIAL = "/skiptrial";
        internal const string INSTALLER = "/installer";
    }
}
