using System.Windows.Forms;

namespace AlraVia.Managers
{
    /// <summary>The alerts the program raises, each shown as a tray balloon of the main window.</summary>
    internal static class AlertManager
    {
        internal enum AlertTypes
        {
            DetectionHandled,
            DetectionUnhandled,
            DetectionSafemodeRequired,
            DetectionRebootRequired,
            Unchecky,
            SoftwareUpdateRequired,
            SubscriptionTrialExpired,
            ScanDetections
        }

        /// <summary>The detections sound, which the scan screen plays while the window is hidden.</summary>
        internal static void PlaySound(AlertTypes alertType, int count)
        {
            try
            {
                System.Media.SystemSounds.Exclamation.Play();
            }
            catch (System.Exception ex)
            {
                Reason.rsEngine.LogManager.logError(Program.moduleName, "AlertManager", "PlaySound", alertType.ToString(), ex);
            }
        }

        internal static void showAlert(AlertTypes alertType, object data)
        {
            string text = LanguageManager.GetString("Alert_" + alertType, DefaultText(alertType));
            if (data != null && data.ToString().Length > 0)
                text = text + "\n" + data;
            Program.showToolTip(Program.PRODUCT_NAME, text, alertType == AlertTypes.DetectionUnhandled ? ToolTipIcon.Warning : ToolTipIcon.Info, 5000);
            // The window's view shows what the alert announced (Home's protection alerts).
            Program.RefreshStatus(false);
        }

        private static string DefaultText(AlertTypes alertType)
        {
            switch (alertType)
            {
                case AlertTypes.DetectionHandled: return "A threat was found and removed.";
                case AlertTypes.DetectionUnhandled: return "A threat was found.";
                case AlertTypes.DetectionSafemodeRequired: return "Restart in safe mode to remove a threat.";
                case AlertTypes.DetectionRebootRequired: return "Restart your computer to remove a threat.";
                case AlertTypes.Unchecky: return "Unwanted offers were unchecked.";
                case AlertTypes.SoftwareUpdateRequired: return "An update of AlraVia is available.";
                default: return "Your trial has expired.";
            }
        }
    }
}
