using System;
using System.Windows.Forms;
using Reason.rsEngine;

namespace AlraVia
{
    internal partial class frmMain : BaseControls.frmBase
    {
        #region Help Methods

        private void runPendingAction()
        {
            Bw5PBkbXny();
        }

        /// <summary>
        /// Mirror of resetSecurityRestrictions: both header links are hidden together.
        /// </summary>
        private void setSecurityRestrictions()
        {
            this.lnkHeaderBuy.Visible = false;
            this.lnkHeaderActivate.Visible = false;
        }
        private void resetSecurityRestrictions()
        {
            this.lnkHeaderBuy.Visible = true;
            this.lnkHeaderActivate.Visible = true;
        }

        #endregion

        #region Top Nav

        void setInactiveMalwareScanNav()
        {
            TopNavScan.JMKfKja44Z(false);
            this.TopNavScanning.Visible = false;
        }
        void setActiveMalwareScanNav()
        {
            TopNavScan.JMKfKja44Z(true);
            this.TopNavScanning.Visible = true;
            // BringToFront keeps TopNavScanning above any overlapping sibling controls while it is
            // shown.
            TopNavScanning.BringToFront();
        }

        void setScanningAnimation()
        {
            toolTip.SetToolTip(TopNavScanning, "SCANNING_MALWARE");
        }
        void clearScanningAnimation()
        {
            toolTip.SetToolTip(TopNavScanning, "SCANNING_MALWARE_NOT_RUNNING");
        }
        #endregion

        #region Wait Overlay

        void hideOverlay()
        {
            this.panelOverlay.Visible = false;
        }

        void showOverlay()
        {
            this.panelOverlay.Visible = false;
        }

        #endregion

        #region Misc

        void runPendingRefresh()
        {
            XqTPQZjrd4();
        }

        #endregion

        #region Show Wait Wheel

        private static void delayedWaitWheel(object b)
        {
            try
            {
                dilljNrMuwecrqwUTUO(500);
                wgKD6fSpSkrwXc1vFYb(true);
            }
            catch
            {
                // Any exception from the two calls above ends up here and is not rethrown.
                XAbD7Irtl0Ji7ncie8p(1);
            }
        }

        private static void scheduledTaskCheck(object b)
        {
            try
            {
                // The repair call and its event-log entry run only when this check returns false.
                if (!BmSYB5SgiRuDdaa0Hff())
                {
                    H5guLfrJ8udAr8angs2(true);
                    // All numeric fields are zero, so only the text fields and version set this
                    // entry apart.
                    EventLogManager.EventLog EventLogItem = new EventLogManager.EventLog("Update", "", "ScheduledTask", "", 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion);
                    EventLogManager.addQueuedEventLog(EventLogItem);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failed check never escapes this
                // method.
                LogManager.logError("Updater", "", "ShowWaitWheelAction", "", ex);
            }

        }

        private static void shellIntegrationCheck(object b)
        {
            try
            {
                // The method returns only when both checks are false, so either check being true
                // is enough to run the repair call and queue its event-log entry.
                if (!BmSYB5SgiRuDdaa0Hff() && !mkgStsrPTww3lmByaM6())
                    return;

                s4cC9xrYbibKdHD9nZY(true);
                EventLogManager.EventLog EventLogItem = new EventLogManager.EventLog("Update", "", "Shell Integration Validation", "", 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion);
                EventLogManager.addQueuedEventLog(EventLogItem);
            }
            catch (Exception ex)
            {
                LogManager.logError("Updater", "", "ShowWaitWheelAction", "", ex);
            }
        }

        private static void showCustomizationWait(object b)
        {
            FIkv1MSM5UQmZt6aue5(true, "Applying System Customizations", Resources.waitlogo);
        }

        #endregion
    }
}
