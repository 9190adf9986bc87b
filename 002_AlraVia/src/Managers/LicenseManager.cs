using Reason.rsEngine;

namespace AlraVia.Managers
{
    /// <summary>
    /// Real-time protection follows the subscription the header shows: an active one turns it on
    /// when nothing holds it back, an expired one turns it off.
    /// </summary>
    internal static class LicenseManager
    {
        internal static void ApplyActiveSubscription()
        {
            if (!ProtectionManagerClient.IsActive && !ProtectionManagerClient.IsStarting && Program.DelayRTP == 0
                && Settings.getSettingString(Program.SETTING_FIRST_RUN_DONE) == Program.SETTING_VALUE_ON)
                Program.startProtection(false);
        }

        internal static void ApplyExpiredSubscription()
        {
            if (ProtectionManagerClient.IsActive)
                ProtectionManagerClient.stop();
        }
    }
}
