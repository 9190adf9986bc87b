/*
 * Refreshes the Home feature's protection summary and its single essential-alert panel from the
 * status, scan, update, trial, subscription, configuration and proxy managers.
 * updateProtectionStatus picks a bullet colour, details text and link text from a chain of
 * conditions, then applies them on the UI thread, rerunning itself through Invoke when called from
 * another thread. AlertLoader walks a priority chain of conditions and fills lblAlert1Header,
 * lblAlert1Details and lnkAlert1 for the first one that holds. It then queues the link target and
 * shows or hides panelAlert1. The IsLoadingAlerts flag is set and cleared around each AlertLoader
 * run, so a call made while it is set returns at once.
 */
#region

using System;
using Reason.garraRen;
using System.Windows.Forms;

using AlraVia.Managers;
using Reason.rsEngine;

#endregion

namespace AlraVia.Features
{
    internal partial class ctlFeature_Home : UserControl
    {
        /// <summary>
        /// Builds three display values, then writes them to lblProtectionDetails, lnkProtection and
        /// lblProtectionHeaderSub; any exception is logged and not rethrown, so callers never see a
        /// failure.
        /// </summary>
        private void updateProtectionStatus()
        {
            try
            {
                var details = "";

                // Each branch below assigns its own colour, as it does for details and action, so
                // these initial values are never the ones displayed.
                var bullet = "light_yellow";

                var action = "";

                // Negative counts are clamped to zero before adding, e.g. essential -1 and
                // optional 3 give 0 + 3 = 3, so an error-style negative return cannot lower the
                // total.
                var protectionalerts = Math.Max(0, StatusManager.getAlertCount("alerts.essential")) + Math.Max(0, StatusManager.getAlertCount("alerts.optional"));

                // Read once up front; only the expired-or-cancelled branch uses it.
                var s = StatusManager.GetSubscriptionStatus();

                // Branch order decides which state wins: a svchost alert, an incomplete
                // installation or any threat from ScanManager outranks every license and
                // subscription state, even a paid license.
                if (protectionalert_svchostdetected() || protectionalert_installationIncomplete() || ScanManager.getThreatCount() > 0)
                {
                    details = (string)Resources.Get("Features.Home.Protection", "Partial.Instructions");

                    bullet = "light_yellow";

                    action = (string)Resources.Get("Features.Home.Protection", "NotProtected");
                }

                else if (ConfigurationManager.getLicenseMode() != 0 && ConfigurationManager.getLicenseMode() != ConfigurationManager.LicenseModes.Trial)
                {
                    // Reached with no svchost alert, a complete installation and zero threats, and
                    // a license mode that is neither 0 nor Trial.
                    details = (string)Resources.Get("Features.Home.Protection", "Details");

                    bullet = "light_green";

                    action = (string)Resources.Get("Features.Home.Protection", "Protected");
                }

                else if (s == SubscriptionManager.SubscriptionStatuses.Expired || s == SubscriptionManager.SubscriptionStatuses.Cancelled)
                {
                    // Reached for license mode 0 or Trial when the subscription status is Expired
                    // or Cancelled; this is the only branch that shows the red bullet.
                    details = (string)Resources.Get("Features.Home.Protection", "Details");

                    bullet = "light_red";

                    action = (string)Resources.Get("Features.Home.Protection", "NotProtected");
                }

                else
                {
                    // Remaining case: license mode 0 or Trial with a subscription status other
                    // than Expired or Cancelled; unlike the other branches, this details text is a
                    // fixed string rather than a resource lookup.
                    details = "Click to activate protection.";

                    bullet = "light_green";

                    action = (string)Resources.Get("Features.Home.Protection", "Protected");
                }

                // Check if the control needs invoking
                if (lblProtectionDetails.InvokeRequired)
                {
                    // Invoke blocks this thread until the UI thread has rerun the whole method,
                    // which queries every manager again and then takes the else path; the values
                    // computed above on this thread are discarded.
                    lblProtectionDetails.Invoke(new MethodInvoker(delegate
                    {
                        updateProtectionStatus();
                    }));
                }
                else
                {
                    // The image key is the colour with a "bullet_" prefix, e.g. light_red gives
                    // "bullet_light_red".
                    lblProtectionDetails.Image = Resources.GetImage("bullet_" + bullet);

                    // The two leading spaces put a gap between the bullet image and the text on
                    // the same label.
                    lblProtectionDetails.LoadText("  " + details);

                    lnkProtection.LoadText(action);

                    // The second argument is true only when the chosen link text is non-empty.
                    CMN.Fix(lnkProtection, action.Length > 0);

                    // The total is formatted with "N0", which groups thousands and drops decimals
                    // in the current culture, e.g. 1234 becomes "1,234" under en-US, and is passed
                    // with the "{0}" token and the Header.Sub resource to Locales.getString.
                    lblProtectionHeaderSub.LoadText(Locales.getString(Resources.Get("Features.Home.Protection", "Header.Sub"), "{0}", protectionalerts.ToString("N0")));
                }
            }
            catch (Exception ex)
            {
                Error.Log("612893", "ctlFeature_Home", "updateProtectionStatus", "Exception", ex);
            }
        }

        /// <summary>
        /// Every click opens the Settings_Protection feature with a null argument, whichever link
        /// text updateProtectionStatus chose.
        /// </summary>
        private void lnkProtection_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmMain.LoadFeature(frmMain.Features.Settings_Protection, null);
        }

        /// <summary>
        /// Shows at most one essential alert: conditions are tested in a fixed priority order and
        /// only the first match fills the alert controls. The guards return early when a load is
        /// already running, when CMN.IsNull reports this control, or when no window handle exists,
        /// since Invoke and BeginInvoke need a created handle.
        /// </summary>
        private void AlertLoader()
        {
            if (this.IsLoadingAlerts)
            {
                return;
            }

            if (CMN.IsNull(this))
            {
                return;
            }

            if (this.IsHandleCreated == false)
            {
                return;
            }

            // Set only after every guard passes and cleared in finally, so an exception cannot
            // leave later calls stuck at the first check.
            this.IsLoadingAlerts = true;

            try
            {
                var alertset = false;

                // Receives the last scan time from getLastScanResultsID and is reused by the
                // stale-scan branch further down.
                var ldt = DateTime.MinValue;

                // First priority: getLastScanResultsID returns an empty ID while StatusManager
                // does not report activation.
                if (ScanManager.ScanResults.getLastScanResultsID(out ldt).Length == 0 && !StatusManager.isActivated())
                {
                    // Each control is checked for disposal before Invoke, which runs the delegate
                    // on the UI thread and waits for it, so header, details and link text are all
                    // in place before the link target is queued.
                    if (!this.lblAlert1Header.IsDisposed)
                    {
                        this.lblAlert1Header.Invoke(new MethodInvoker(delegate
                        {
                            this.lblAlert1Header.LoadText(Resources.Get("Features.Home.Alerts.Essential.1.Header"));
                        }));
                    }

                    if (!this.lblAlert1Details.IsDisposed)
                    {
                        this.lblAlert1Details.Invoke(new MethodInvoker(delegate
                        {
                            this.lblAlert1Details.LoadText(Resources.Get("Features.Home.Alerts.Essential.1.Details"));
                        }));
                    }

                    if (!this.lnkAlert1.IsDisposed)
                    {
                        this.lnkAlert1.Invoke(new MethodInvoker(delegate
                        {
                            this.lnkAlert1.LoadText(Resources.Get("Features.Home.Alerts.Essential.1.Link"));
                        }));
                    }

                    if (CMN.IsNull(this) == false)
                    {
                        // BeginInvoke queues the link's target on the UI thread without waiting for
                        // it; a click on the link acts on that target.
                        this.BeginInvoke(new MethodInvoker(delegate
                        {
                            SetLinkTarget(lnkAlert1, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20098));
                        }));
                    }

                    alertset = true;
                }
                else if (UpdateManager.getUpdatesFoundForCurrent())
                {
                    // Second priority, tested only when a last scan ID exists or the product is
                    // activated: getUpdatesFoundForCurrent is true.
                    if (!this.lblAlert1Header.IsDisposed)
                    {
                        this.lblAlert1Header.Invoke(new MethodInvoker(delegate
                        {
                            this.lblAlert1Header.LoadText(Resources.Get("Features.Home.Alerts.Essential.5.Header"));
                        }));
                    }

                    if (!this.lblAlert1Details.IsDisposed)
                    {
                        this.lblAlert1Details.Invoke(new MethodInvoker(delegate
                        {
                            this.lblAlert1Details.LoadText(Resources.Get("Features.Home.Alerts.Essential.5.Details"));
                        }));
                    }

                    if (!this.lnkAlert1.IsDisposed)
                    {
                        this.lnkAlert1.Invoke(new MethodInvoker(delegate
                        {
                            this.lnkAlert1.LoadText(Resources.Get("Features.Home.Alerts.Essential.5.Link"));
                        }));
                    }

                    if (CMN.IsNull(this) == false)
                    {
                        this.BeginInvoke(new MethodInvoker(delegate
                        {
                            SetLinkTarget(lnkAlert1, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20164));
                        }));
                    }

                    alertset = true;
                }
                else if (AppTrialManager.isActive())
                {
                    // Third priority: an active app trial; this branch and the
                    // expired-subscription branch both set an empty link target.
                    if (!this.lblAlert1Header.IsDisposed)
                    {
                        this.lblAlert1Header.Invoke(new MethodInvoker(delegate
                        {
                            this.lblAlert1Header.LoadText(Resources.Get("Features.Home.Alerts.Essential.6.Header"));
                        }));
                    }

                    if (!this.lblAlert1Details.IsDisposed)
                    {
                        this.lblAlert1Details.Invoke(new MethodInvoker(delegate
                        {
                            this.lblAlert1Details.LoadText(Resources.Get("Features.Home.Alerts.Essential.6.Details"));
                        }));
                    }

                    if (!this.lnkAlert1.IsDisposed)
                    {
                        this.lnkAlert1.Invoke(new MethodInvoker(delegate
                        {
                            this.lnkAlert1.LoadText(Resources.Get("Features.Home.Alerts.Essential.6.Link"));
                        }));
                    }

                    if (CMN.IsNull(this) == false)
                    {
                        this.BeginInvoke(new MethodInvoker(delegate
                        {
                            SetLinkTarget(lnkAlert1, "");
                        }));
                    }

                    alertset = true;
                }
                else if (SettingsManager.getSetting("SubscriptionState") == "Expired" && !StatusManager.isSubscribed())
                {
                    // Fourth priority: the stored SubscriptionState setting equals "Expired" and
                    // isSubscribed is false; both must hold.
                    if (!this.lblAlert1Header.IsDisposed)
                    {
                        this.lblAlert1Header.Invoke(new MethodInvoker(delegate
                        {
                            this.lblAlert1Header.LoadText(Resources.Get("Features.Home.Alerts.Essential.4.Header"));
                        }));
                    }

                    if (!this.lblAlert1Details.IsDisposed)
                    {
                        this.lblAlert1Details.Invoke(new MethodInvoker(delegate
                        {
                            // Negative days left are shown as "0", e.g. -3 becomes "0" while 5
                            // stays "5"; GetSubscriptionDaysLeft is called again to format the
                            // non-negative case.
                            this.lblAlert1Details.LoadText(Resources.Get("Features.Home.Alerts.Essential.4.Details",
                                API.GetSubscriptionDaysLeft() < 0 ? "0" : API.GetSubscriptionDaysLeft().ToString()));
                        }));
                    }

                    if (!this.lnkAlert1.IsDisposed)
                    {
                        this.lnkAlert1.Invoke(new MethodInvoker(delegate
                        {
                            this.lnkAlert1.LoadText(Resources.Get("Features.Home.Alerts.Essential.4.Link"));
                        }));
                    }

                    if (CMN.IsNull(this) == false)
                    {
                        this.BeginInvoke(new MethodInvoker(delegate
                        {
                            SetLinkTarget(lnkAlert1, "");
                        }));
                    }

                    alertset = true;
                }
                else if (protectionalert_svchostdetected() && !isDismissed(false))
                {
                    // Fifth priority: protectionalert_svchostdetected is true and
                    // isDismissed(false) is false, so a dismissed svchost alert falls through to
                    // the later checks.
                    if (!this.lblAlert1Header.IsDisposed)
                    {
                        this.lblAlert1Header.Invoke(new MethodInvoker(delegate
                        {
                            this.lblAlert1Header.LoadText(Resources.Get("Features.Home.Alerts.Essential.2.Header"));
                        }));
                    }

                    if (!this.lblAlert1Details.IsDisposed)
                    {
                        this.lblAlert1Details.Invoke(new MethodInvoker(delegate
                        {
                            this.lblAlert1Details.LoadText(Resources.Get("Features.Home.Alerts.Essential.2.Details"));
                        }));
                    }

                    if (!this.lnkAlert1.IsDisposed)
                    {
                        this.lnkAlert1.Invoke(new MethodInvoker(delegate
                        {
                            this.lnkAlert1.LoadText(Resources.Get("Features.Home.Alerts.Essential.2.Link"));
                        }));
                    }

                    if (CMN.IsNull(this) == false)
                    {
                        this.BeginInvoke(new MethodInvoker(delegate
                        {
                            SetLinkTarget(lnkAlert1, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20110));
                        }));
                    }

                    alertset = true;
                }
                else if (!protectionalert_antivirusRealtimeEnabled(true))
                {
                    // Sixth priority: protectionalert_antivirusRealtimeEnabled(true) returns
                    // false.
                    if (!this.lblAlert1Header.IsDisposed)
                    {
                        this.lblAlert1Header.Invoke(new MethodInvoker(delegate
                        {
                            this.lblAlert1Header.LoadText(Resources.Get("Features.Home.Alerts.Essential.3.Header"));
                        }));
                    }

                    if (!this.lblAlert1Details.IsDisposed)
                    {
                        this.lblAlert1Details.Invoke(new MethodInvoker(delegate
                        {
                            this.lblAlert1Details.LoadText(Resources.Get("Features.Home.Alerts.Essential.3.Details"));
                        }));
                    }

                    if (!this.lnkAlert1.IsDisposed)
                    {
                        this.lnkAlert1.Invoke(new MethodInvoker(delegate
                        {
                            this.lnkAlert1.LoadText(Resources.Get("Features.Home.Alerts.Essential.3.Link"));
                        }));
                    }

                    if (CMN.IsNull(this) == false)
                    {
                        this.BeginInvoke(new MethodInvoker(delegate
                        {
                            SetLinkTarget(lnkAlert1, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20142));
                        }));
                    }

                    alertset = true;
                }
                else
                {
                    // Stale-scan check, only when not activated and the time since ldt exceeds 14
                    // days; e.g. a scan 20.5 days ago gives TotalDays 20.5, which passes, while
                    // exactly 14.0 does not.
                    if (new TimeSpan(Computer.GetTime().Ticks - ldt.Ticks).TotalDays > 14
                        && !StatusManager.isActivated())
                    {
                        if (!this.lblAlert1Header.IsDisposed)
                        {
                            this.lblAlert1Header.Invoke(new MethodInvoker(delegate
                            {
                                this.lblAlert1Header.LoadText(Resources.Get("Features.Home.Alerts.Essential.9.Header"));
                            }));
                        }

                        if (!this.lblAlert1Details.IsDisposed)
                        {
                            this.lblAlert1Details.Invoke(new MethodInvoker(delegate
                            {
                                // Days is the whole-day part of the elapsed time, so 20.5 days is
                                // shown as "20".
                                this.lblAlert1Details.LoadText(Resources.Get("Features.Home.Alerts.Essential.9.Details",
                                    (Computer.GetTime() - ldt).Days.ToString()));
                            }));
                        }

                        if (!this.lnkAlert1.IsDisposed)
                        {
                            this.lnkAlert1.Invoke(new MethodInvoker(delegate
                            {
                                this.lnkAlert1.LoadText(Resources.Get("Features.Home.Alerts.Essential.9.Link"));
                            }));
                        }

                        if (CMN.IsNull(this) == false)
                        {
                            this.BeginInvoke(new MethodInvoker(delegate
                            {
                                // Same link target argument as the first-priority alert, which
                                // also applies only when not activated.
                                SetLinkTarget(lnkAlert1, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20098));
                            }));
                        }

                        alertset = true;
                    }
                    else if (APIManager.getProxyType() == APIManager.ProxyTypes.None && OSManager.getOperatingSystemIsWindows10OrHigher())
                    {
                        // Get the internet proxy server settings
                        var proxysetting = (string)SystemManager.getInternetProxyServer();

                        // Reached only when APIManager has no proxy type and the OS is Windows 10
                        // or later; the Length test runs first, so an empty system proxy never
                        // reaches endPointIsReachable and leaves no alert set.
                        if (proxysetting.Length > 0 && SystemManager.endPointIsReachable(proxysetting, false))
                        {
                            if (!this.lblAlert1Header.IsDisposed)
                            {
                                this.lblAlert1Header.Invoke(new MethodInvoker(delegate
                                {
                                    this.lblAlert1Header.LoadText(Resources.Get("Features.Home.Alerts.Essential.8.Header"));
                                }));
                            }

                            if (!this.lblAlert1Details.IsDisposed)
                            {
                                this.lblAlert1Details.Invoke(new MethodInvoker(delegate
                                {
                                    this.lblAlert1Details.LoadText(Resources.Get("Features.Home.Alerts.Essential.8.Details"));
                                }));
                            }

                            if (!this.lnkAlert1.IsDisposed)
                            {
                                this.lnkAlert1.Invoke(new MethodInvoker(delegate
                                {
                                    this.lnkAlert1.LoadText(Resources.Get("Features.Home.Alerts.Essential.8.Link"));
                                }));
                            }

                            if (CMN.IsNull(this) == false)
                            {
                                this.BeginInvoke(new MethodInvoker(delegate
                                {
                                    // Same link target argument as the updates alert.
                                    SetLinkTarget(lnkAlert1, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20164));
                                }));
                            }

                            alertset = true;
                        }
                    }
                }

                // alertset alone decides visibility: a matched branch shows panelAlert1 and no
                // match hides it, so an alert shown by an earlier run disappears once its
                // condition clears.
                if (alertset)
                {
                    if (!this.panelAlert1.IsDisposed)
                    {
                        this.panelAlert1.Invoke(new MethodInvoker(delegate
                        {
                            this.panelAlert1.Visible = true;
                        }));
                    }
                }
                else if (!this.panelAlert1.IsDisposed)
                {
                    this.panelAlert1.Invoke(new MethodInvoker(delegate
                    {
                        this.panelAlert1.Visible = false;
                    }));
                }
            }
            catch (Exception ex)
            {
                // Logged and not rethrown; any text or visibility already applied before the
                // exception stays as it is.
                Error.Log("612893", "ctlFeature_Home", "AlertLoader", "Exception", ex);
            }
            finally
            {
                this.IsLoadingAlerts = false;
            }
        }
    }
}
