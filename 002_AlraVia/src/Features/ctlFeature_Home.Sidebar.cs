/*
 * Builds the license line of the home sidebar from the protection state, the license mode, the
 * subscription status and the remaining trial and subscription days, all read from manager
 * classes. It picks three values: a status text, a bullet image and the caption of the purchase
 * link. The choice branches on license mode first, then on subscription status. The result is
 * written to the label and link on the control's thread, and any exception is logged rather than
 * rethrown.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Media;
using System.Security.Principal;

using Reason.garraRen;
using Reason.rsEngine;
using AlraVia.Managers;

namespace AlraVia.Features
{
    internal partial class ctlFeature_Home : UserControl
    {
        #region sFunctions

        /// <summary>
        /// Recomputes everything on each call from the managers' current values, so calling it
        /// again after a license or protection change refreshes the sidebar. No state is kept
        /// between calls.
        /// </summary>
        private void UpdateSidebarElements()
        {
            try
            {
                // These defaults survive when no mode or status branch matches. In that case the
                // label shows only its padding with a blue check, and the link is hidden because
                // the action is empty.
                string details = "";
                Image bullet = Properties.Resources.blue_check;
                string action = "";
                //protection status
                string pStatus = (ProtectionManagerClient.IsActive ? LanguageManager.GetString("Protection_On", "Protection on") : "");
                // The empty-string check also catches a localized "Protection_On" that came back
                // empty, so that case reads as off too. pStatus is used only by the RemovalTrial
                // mode branches below.
                if (string.IsNullOrEmpty(pStatus))
                {
                    pStatus = LanguageManager.GetString("Protection_Off", "Protection off");
                }
                // All four values are read once up front, even when the chosen branch needs
                // neither day count.
                var status = SubscriptionManager.getSubscriptionStatus();
                var mode = ConfigurationManager.LicenseMode;
                int days = SubscriptionManager.getTrialDaysRemaining();
                int rDays = SubscriptionManager.getSubscriptionDaysRemaining();
                // Update license details
                if (mode == ConfigurationManager.LicenseModes.Full)
                {
                    // Trial thresholds, for example: 10 days gives a blue check and a Buy Now
                    // link; 20 days gives a blue check and no link; 5 days gives a yellow bullet
                    // and the link. A count of 1 uses the singular string, and 0 formats as "0
                    // days left".
                    if (status == SubscriptionManager.SubscriptionStatuses.Trial)
                    {
                        details = LanguageManager.GetString("Trial_Version", "Trial version") + " " + (days == 1 ? LanguageManager.GetString("Day_Single", "1 day left") : String.Format(LanguageManager.GetString("Days", "{0} days left"), days.ToString()));
                        // The bullet turns yellow at 7 days or fewer, while the link appears
                        // earlier, below 14 days.
                        bullet = days > 7 ? Properties.Resources.blue_check : Properties.Resources.yellow_orange_round;
                        action = days < 14 ? LanguageManager.GetString("Buy_Now", "Buy Now") : "";
                    }
                    else if (status == SubscriptionManager.SubscriptionStatuses.None)
                    {
                        details = LanguageManager.GetString("LicenseNotProtected", "Not protected");
                        bullet = Properties.Resources.yellow_orange_round;
                        action = LanguageManager.GetString("Buy_Now", "Buy Now");
                    }
                    else if (status == SubscriptionManager.SubscriptionStatuses.Removal)
                    {
                        // Removal status counts subscription days (rDays) rather than trial days.
                        // The Buy Now link is shown whatever the count.
                        details = LanguageManager.GetString("Mode_Removal", "Removal mode") + " " + (rDays == 1 ? LanguageManager.GetString("Day_Single", "1 day left") : String.Format(LanguageManager.GetString("Days", "{0} days left"), rDays.ToString()));
                        bullet = rDays > 7 ? Properties.Resources.blue_check : Properties.Resources.yellow_orange_round;
                        action = LanguageManager.GetString("Buy_Now", "Buy Now");
                    }
                    else if (status == SubscriptionManager.SubscriptionStatuses.RemovalTrial)
                    {
                        details = LanguageManager.GetString("Trial_Version", "Trial version") + " " + LanguageManager.GetString("Mode_Removal", "Removal mode");
                        bullet = Properties.Resources.yellow_orange_round;
                        action = LanguageManager.GetString("Buy_Now", "Buy Now");
                    }
                    else if (status == SubscriptionManager.SubscriptionStatuses.Expired)
                    {
                        details = LanguageManager.GetString("LicenseExpired", "Your license has expired");
                        bullet = Properties.Resources.red_round;
                        action = LanguageManager.GetString("Buy_Now", "Buy Now");
                    }
                }
                else if (mode == ConfigurationManager.LicenseModes.Trial)
                {
                    // Trial mode repeats the Full mode table except for RemovalTrial status, which
                    // gets a red bullet here instead of yellow.
                    if (status == SubscriptionManager.SubscriptionStatuses.Trial)
                    {
                        details = LanguageManager.GetString("Trial_Version", "Trial version") + " " + (days == 1 ? LanguageManager.GetString("Day_Single", "1 day left") : String.Format(LanguageManager.GetString("Days", "{0} days left"), days.ToString()));
                        bullet = days > 7 ? Properties.Resources.blue_check : Properties.Resources.yellow_orange_round;
                        action = days < 14 ? LanguageManager.GetString("Buy_Now", "Buy Now") : "";
                    }
                    else if (status == SubscriptionManager.SubscriptionStatuses.None)
                    {
                        details = LanguageManager.GetString("LicenseNotProtected", "Not protected");
                        bullet = Properties.Resources.yellow_orange_round;
                        action = LanguageManager.GetString("Buy_Now", "Buy Now");
                    }
                    else if (status == SubscriptionManager.SubscriptionStatuses.Removal)
                    {
                        details = LanguageManager.GetString("Mode_Removal", "Removal mode") + " " + (rDays == 1 ? LanguageManager.GetString("Day_Single", "1 day left") : String.Format(LanguageManager.GetString("Days", "{0} days left"), rDays.ToString()));
                        bullet = rDays > 7 ? Properties.Resources.blue_check : Properties.Resources.yellow_orange_round;
                        action = LanguageManager.GetString("Buy_Now", "Buy Now");
                    }
                    else if (status == SubscriptionManager.SubscriptionStatuses.RemovalTrial)
                    {
                        details = LanguageManager.GetString("Trial_Version", "Trial version") + " " + LanguageManager.GetString("Mode_Removal", "Removal mode");
                        // Red here, whereas the matching Full mode branch uses yellow; keep this
                        // in mind when editing either table.
                        bullet = Properties.Resources.red_round;
                        action = LanguageManager.GetString("Buy_Now", "Buy Now");
                    }
                    else if (status == SubscriptionManager.SubscriptionStatuses.Expired)
                    {
                        details = LanguageManager.GetString("LicenseExpired", "Your license has expired");
                        bullet = Properties.Resources.red_round;
                        action = LanguageManager.GetString("Buy_Now", "Buy Now");
                    }
                }
                else if (mode == ConfigurationManager.LicenseModes.Removal)
                {
                    // In Removal mode, the None, Removal and RemovalTrial statuses share one
                    // "Premium version Removal mode" text with a blue check. The day counts play
                    // no part for those statuses.
                    if (status == SubscriptionManager.SubscriptionStatuses.Trial)
                    {
                        details = LanguageManager.GetString("Trial_Version", "Trial version") + " " + (days == 1 ? LanguageManager.GetString("Day_Single", "1 day left") : String.Format(LanguageManager.GetString("Days", "{0} days left"), days.ToString()));
                        bullet = days > 7 ? Properties.Resources.blue_check : Properties.Resources.yellow_orange_round;
                        action = days < 14 ? LanguageManager.GetString("Buy_Now", "Buy Now") : "";
                    }
                    else if (status == SubscriptionManager.SubscriptionStatuses.None
                        || status == SubscriptionManager.SubscriptionStatuses.Removal
                        || status == SubscriptionManager.SubscriptionStatuses.RemovalTrial)
                    {
                        details = LanguageManager.GetString("Premium_Version", "Premium version") + " " + LanguageManager.GetString("Mode_Removal", "Removal mode");
                        bullet = Properties.Resources.blue_check;
                        action = LanguageManager.GetString("Buy_Now", "Buy Now");
                    }
                    else if (status == SubscriptionManager.SubscriptionStatuses.Expired)
                    {
                        details = LanguageManager.GetString("LicenseExpired", "Your license has expired");
                        bullet = Properties.Resources.red_round;
                        action = LanguageManager.GetString("Buy_Now", "Buy Now");
                    }
                }
                else if (mode == ConfigurationManager.LicenseModes.RemovalTrial)
                {
                    // Only this mode puts the protection text into the message. An active trial
                    // here shows no purchase link at all.
                    if (status == SubscriptionManager.SubscriptionStatuses.Trial)
                    {
                        // The translated template carries "&1" as a placeholder. For example, "&1
                        // (trial version)" becomes "Protection on (trial version)" when protection
                        // is active.
                        details = LanguageManager.GetString("ProtectionOn_Trial", "&1 (trial version)").Replace("&1", pStatus);
                        bullet = Properties.Resources.blue_check;
                        action = "";
                    }
                    else if (status == SubscriptionManager.SubscriptionStatuses.None)
                    {
                        details = LanguageManager.GetString("LicenseNotProtected", "Not protected");
                        bullet = Properties.Resources.yellow_orange_round;
                        action = LanguageManager.GetString("Buy_Now", "Buy Now");
                    }
                    else if (status == SubscriptionManager.SubscriptionStatuses.Removal)
                    {
                        // Concatenates the protection text, two spaces, the ending prefix, the day
                        // phrase, two spaces and a suffix whose default is empty. With 4 days and
                        // protection off, the default text is "Protection off  Premium protection
                        // ends in 4 days left  ".
                        details = pStatus + "  " + LanguageManager.GetString("Premium_away1", "Premium protection ends in ") + (rDays == 1 ? LanguageManager.GetString("Day_Single", "1 day left") : String.Format(LanguageManager.GetString("Days", "{0} days left"), rDays.ToString())) + "  " + LanguageManager.GetString("Premium_away2", "");
                        // This is the only three-level bullet. For example, 10 days is blue, 5 is
                        // yellow, and 3 or fewer is red, since 3 > 3 is false.
                        bullet = rDays > 7 ? Properties.Resources.blue_check : rDays > 3 ? Properties.Resources.yellow_orange_round : Properties.Resources.red_round;
                        action = LanguageManager.GetString("Buy_Now", "Buy Now");
                    }
                    else if (status == SubscriptionManager.SubscriptionStatuses.RemovalTrial)
                    {
                        // The default strings for this branch and the expired one contain no "&1",
                        // so Replace changes the text only when a translation includes the
                        // placeholder.
                        details = LanguageManager.GetString("Mode_Removal", "Removal mode").Replace("&1", pStatus);
                        bullet = Properties.Resources.red_round;
                        action = LanguageManager.GetString("Buy_Now", "Buy Now");
                    }
                    else if (status == SubscriptionManager.SubscriptionStatuses.Expired)
                    {
                        details = LanguageManager.GetString("LicenseExpired", "Your license has expired").Replace("&1", pStatus);
                        bullet = Properties.Resources.red_round;
                        action = LanguageManager.GetString("Buy_Now", "Buy Now");
                    }
                }

                // The label's thread decides for both controls, on the assumption that the label
                // and the link were created on the same thread. Both branches assign the same four
                // properties, so a change to one must be mirrored in the other.
                if (lblLicenseDetails.InvokeRequired)
                {
                    // BeginInvoke queues the update and returns at once. The lambda captures the
                    // local values, so the sidebar changes after this method has already finished.
                    lblLicenseDetails.BeginInvoke(new MethodInvoker(() =>
                    {
                        lblLicenseDetails.Image = bullet;
                        // Every displayed text gets eight leading spaces; none of the strings
                        // built above carries its own padding.
                        lblLicenseDetails.Text = "        " + details;
                        lnkLicense.Text = action;
                        // The link hides itself whenever the action is empty, for example during a
                        // Full mode trial with 14 or more days left.
                        lnkLicense.Visible = (action.Length > 0);
                    }));
                }
                else
                {
                    lblLicenseDetails.Image = bullet;
                    lblLicenseDetails.Text = "        " + details;
                    lnkLicense.Text = action;
                    lnkLicense.Visible = (action.Length > 0);
                }
            }
            catch (Exception ex)
            {
                // This catch covers reading the managers, building the strings and the direct UI
                // writes. An exception inside the queued lambda is thrown later on the UI thread
                // and does not reach this catch.
                LogManager.logError(Program.moduleName, "ctlFeature_Home", "UpdateSidebarElements", "", ex);
            }
        }
        #endregion
    }
}
