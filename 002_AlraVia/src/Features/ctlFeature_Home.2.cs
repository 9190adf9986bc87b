using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Media;
using System.Security.Principal;

using Reason;
using AlraVia.GUI.BaseControls;
using AlraVia.Managers;
using AlraVia.GUI;

namespace AlraVia.Features
{
    internal partial class ctlFeature_Home : UserControl
    {
        #region sFunctions

        /// <summary>
        /// Chooses the licence text, status icon and purchase link from the licence mode and
        /// subscription status, then writes them to the labels. Any combination not listed below
        /// keeps the defaults: empty text, blue check and a hidden link.
        /// </summary>
        private void UpdateSidebarElements()
        {
            try
            {
                string details = "";
                Image bullet = Resources_Images.blue_check;
                string action = "";
                //protection status
                string pStatus = rsEngine.Utilities.Nz(ctlFrame.Current.ProtectionStatusText, "");
                // An empty protection text falls back to the "Protection_Off" text, which is what
                // gets put into the "&1" placeholders in RemovalTrial mode.
                if (string.IsNullOrEmpty(pStatus))
                {
                    pStatus = I18n.GetKey("Protection_Off");
                }
                var status = rsEngine.SubscriptionManager.CurrentStatus;
                var mode = ConfigurationManager.CurrentLicenseMode;
                int days = rsEngine.SubscriptionManager.Current.NumberOfDays;
                int rDays = rsEngine.SubscriptionManager.Current.NumberOfRemovalDays;
                // Update license details
                if (mode == ConfigurationManager.LicenseModes.Full)
                {
                    if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.Trial)
                    {
                        // Exactly 1 uses the singular key. Any other count, including 0, goes
                        // through the "Days" format string, e.g. 5 is passed as "5".
                        details = I18n.GetKey("Trial_Version") + " " + (days == 1 ? I18n.GetKey("Day_Single") : String.Format(I18n.GetKey("Days"), days.ToString()));
                        // Days above 7 give a blue check, otherwise yellow. The Buy link shows
                        // below 14 days, so 10 days gives a blue check with the link and 14 or
                        // more gives no link.
                        bullet = days > 7 ? Resources_Images.blue_check : Resources_Images.yellow_orange_round;
                        action = days < 14 ? I18n.GetKey("Buy_Now") : "";
                    }
                    else if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.None)
                    {
                        details = I18n.GetKey("LicenseNotProtected");
                        bullet = Resources_Images.yellow_orange_round;
                        action = I18n.GetKey("Buy_Now");
                    }
                    else if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.Removal)
                    {
                        details = I18n.GetKey("Mode_Removal") + " " + (rDays == 1 ? I18n.GetKey("Day_Single") : String.Format(I18n.GetKey("Days"), rDays.ToString()));
                        bullet = rDays > 7 ? Resources_Images.blue_check : Resources_Images.yellow_orange_round;
                        action = I18n.GetKey("Buy_Now");
                    }
                    else if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.RemovalTrial)
                    {
                        details = I18n.GetKey("Trial_Version") + " " + I18n.GetKey("Mode_Removal");
                        bullet = Resources_Images.yellow_orange_round;
                        action = I18n.GetKey("Buy_Now");
                    }
                    else if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.Expired)
                    {
                        details = I18n.GetKey("LicenseExpired");
                        bullet = Resources_Images.red_round;
                        action = I18n.GetKey("Buy_Now");
                    }
                }
                else if (mode == ConfigurationManager.LicenseModes.Trial)
                {
                    if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.Trial)
                    {
                        details = I18n.GetKey("Trial_Version") + " " + (days == 1 ? I18n.GetKey("Day_Single") : String.Format(I18n.GetKey("Days"), days.ToString()));
                        bullet = days > 7 ? Resources_Images.blue_check : Resources_Images.yellow_orange_round;
                        action = days < 14 ? I18n.GetKey("Buy_Now") : "";
                    }
                    else if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.None)
                    {
                        details = I18n.GetKey("LicenseNotProtected");
                        bullet = Resources_Images.yellow_orange_round;
                        action = I18n.GetKey("Buy_Now");
                    }
                    else if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.Removal)
                    {
                        details = I18n.GetKey("Mode_Removal") + " " + (rDays == 1 ? I18n.GetKey("Day_Single") : String.Format(I18n.GetKey("Days"), rDays.ToString()));
                        bullet = rDays > 7 ? Resources_Images.blue_check : Resources_Images.yellow_orange_round;
                        action = I18n.GetKey("Buy_Now");
                    }
                    else if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.RemovalTrial)
                    {
                        details = I18n.GetKey("Trial_Version") + " " + I18n.GetKey("Mode_Removal");
                        // In Trial mode a RemovalTrial status shows red, while the same status in
                        // Full mode shows yellow.
                        bullet = Resources_Images.red_round;
                        action = I18n.GetKey("Buy_Now");
                    }
                    else if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.Expired)
                    {
                        details = I18n.GetKey("LicenseExpired");
                        bullet = Resources_Images.red_round;
                        action = I18n.GetKey("Buy_Now");
                    }
                }
                else if (mode == ConfigurationManager.LicenseModes.Removal)
                {
                    if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.Trial)
                    {
                        details = I18n.GetKey("Trial_Version") + " " + (days == 1 ? I18n.GetKey("Day_Single") : String.Format(I18n.GetKey("Days"), days.ToString()));
                        bullet = days > 7 ? Resources_Images.blue_check : Resources_Images.yellow_orange_round;
                        action = days < 14 ? I18n.GetKey("Buy_Now") : "";
                    }
                    else if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.None
                        || status == rsEngine.SubscriptionManager.SubscriptionStatuses.Removal
                        || status == rsEngine.SubscriptionManager.SubscriptionStatuses.RemovalTrial)
                    {
                        details = I18n.GetKey("Premium_Version") + " " + I18n.GetKey("Mode_Removal");
                        bullet = Resources_Images.blue_check;
                        action = I18n.GetKey("Buy_Now");
                    }
                    else if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.Expired)
                    {
                        details = I18n.GetKey("LicenseExpired");
                        bullet = Resources_Images.red_round;
                        action = I18n.GetKey("Buy_Now");
                    }
                }
                else if (mode == ConfigurationManager.LicenseModes.RemovalTrial)
                {
                    if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.Trial)
                    {
                        // Replace leaves the text unchanged if the localized string has no "&1".
                        details = I18n.GetKey("ProtectionOn_Trial").Replace("&1", pStatus);
                        bullet = Resources_Images.blue_check;
                        action = "";
                    }
                    else if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.None)
                    {
                        details = I18n.GetKey("LicenseNotProtected");
                        bullet = Resources_Images.yellow_orange_round;
                        action = I18n.GetKey("Buy_Now");
                    }
                    else if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.Removal)
                    {
                        // Days left set the icon in three bands: above 7 gives a blue check, 4 to
                        // 7 gives yellow and 3 or fewer gives red. For example, 5 days shows
                        // yellow.
                        details = pStatus + "  " + I18n.GetKey("Premium_away1") + (rDays == 1 ? I18n.GetKey("Day_Single") : String.Format(I18n.GetKey("Days"), rDays.ToString())) + "  " + I18n.GetKey("Premium_away2");
                        bullet = rDays > 7 ? Resources_Images.blue_check : rDays > 3 ? Resources_Images.yellow_orange_round : Resources_Images.red_round;
                        action = I18n.GetKey("Buy_Now");
                    }
                    else if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.RemovalTrial)
                    {
                        details = I18n.GetKey("Mode_Removal").Replace("&1", pStatus);
                        bullet = Resources_Images.red_round;
                        action = I18n.GetKey("Buy_Now");
                    }
                    else if (status == rsEngine.SubscriptionManager.SubscriptionStatuses.Expired)
                    {
                        details = I18n.GetKey("LicenseExpired").Replace("&1", pStatus);
                        bullet = Resources_Images.red_round;
                        action = I18n.GetKey("Buy_Now");
                    }
                }

                // This may run off the UI thread. BeginInvoke queues the update and returns
                // without waiting, so the labels change after this method ends. Exceptions thrown
                // inside the queued block are not caught by the handler below.
                if (lblLicenseDetails.InvokeRequired)
                {
                    lblLicenseDetails.BeginInvoke(new MethodInvoker(() =>
                    {
                        lblLicenseDetails.Image = bullet;
                        // The leading spaces move the text right of the bullet image set on this
                        // label.
                        lblLicenseDetails.Text = "        " + details;
                        lnkLicense.Text = action;
                        // An empty action hides the link, as for a trial with 14 or more days
                        // left.
                        lnkLicense.Visible = (rsEngine.Utilities.Len(action) > 0);
                    }));
                }
                else
                {
                    lblLicenseDetails.Image = bullet;
                    lblLicenseDetails.Text = "        " + details;
                    lnkLicense.Text = action;
                    lnkLicense.Visible = (rsEngine.Utilities.Len(action) > 0);
                }
            }
            catch (Exception ex)
            {
                // Errors raised before the UI update are reported here, and the labels keep their
                // previous content.
                rsEngine.clErrH.HandleError(new rsEngine.clError(ex), "Feature-Home");
            }
        }
        #endregion
    }
}
