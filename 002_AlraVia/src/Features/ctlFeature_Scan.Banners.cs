/*
 * Picks a set of banners from the scan state and the subscription status, shows one right away,
 * then rotates through them every 45 seconds on a WinForms timer. beginBanner fills cycleBanners
 * and starts the timer, and both it and the tick handler call cycleBanner, which finds
 * currentBanner in the list to choose the next entry. Each method logs exceptions instead of
 * rethrowing them.
 */
using System;
using Reason.garraRen;
using System.Collections.Generic;
using System.Windows.Forms;
using Reason.rsEngine;
using AlraVia.GUI;

namespace AlraVia.Features
{
    partial class ctlFeature_Scan
        : UserControl
    {
        #region "Methods"

        private void beginBanner()
        {
            try
            {
                this.cycleBanners = new List<Banners>();

                // Until a scan has completed, only the first-scan banner is listed, so the
                // rotation keeps showing that one entry.
                if (!ScanReport.FromRegistry().scanComplete)
                {
                    this.cycleBanners.Add(Banners.FirstScan);
                }
                else
                {
                    // While the subscription is in Grace, neither purchase banner is added; the
                    // status is read again for each check.
                    if (subsInfo.ReadCurrentStatus() != SubscriptionManager.SubscriptionStatuses.Grace)
                    {
                        this.cycleBanners.Add(Banners.BuySaveTimelimit);
                    }

                    if (subsInfo.ReadCurrentStatus() != SubscriptionManager.SubscriptionStatuses.Grace)
                    {
                        this.cycleBanners.Add(Banners.BuyProtection);
                    }

                    // All four conditions must hold; for example, six days after install the
                    // support banner is left out even for a subscriber.
                    if (isSubscribedCurrently() && daysSinceInstall() >= 7 &&
                        subsInfo.ReadCurrentStatus() != SubscriptionManager.SubscriptionStatuses.Grace &&
                        showSupportTFNBanner())
                    {
                        this.cycleBanners.Add(Banners.SupportTFN);
                    }
                }

                // Shows a banner at once rather than leaving the area empty for the first 45
                // seconds.
                cycleBanner();

                timerBanners = new Timer();
                timerBanners.Interval = (45 * 1000);
                timerBanners.Tick += new EventHandler(timerBanners_Tick);
                timerBanners.Start();
            }
            catch (Exception ex)
            {
                MyGlobals.LogException(MyGlobals.CurrentMethod(),
                    Caption.Settings_Exception_CategoryNumber,
                    Caption.Settings_ExceptionCaption, Caption.Settings_GeneralError, ex);
            }
        }

        private void timerBanners_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stops the timer once the control is disposed, so later ticks do not act on a
                // disposed control.
                if (this.IsDisposed)
                {
                    timerBanners.Stop();
                    return;
                }
                cycleBanner();
            }
            catch (Exception ex)
            {
                MyGlobals.LogException(MyGlobals.CurrentMethod(),
                    Caption.Settings_Exception_CategoryNumber,
                    Caption.Settings_ExceptionCaption,
                    Caption.Settings_GeneralError, ex);
            }
        }

        private void cycleBanner()
        {
            try
            {
                // A null or empty list clears the banner area by showing None.
                if (this.cycleBanners == null)
                {
                    showBanner(Banners.None);
                    return;
                }

                if (this.cycleBanners.Count == 0)
                {
                    showBanner(Banners.None);
                    return;
                }

                for (int i = 0; i < this.cycleBanners.Count; i++)
                {
                    // When no banner is current, this branch runs at i = 0 and shows the first
                    // entry.
                    if (this.currentBanner == Banners.None) // Show the first banner
                    {
                        showBanner(this.cycleBanners[0]);
                        break;
                    }

                    // Moves to the next entry and wraps at the end: with two banners and the
                    // second one current, i = 1 equals Count - 1, so index 0 is shown. If
                    // currentBanner is not in the list, nothing changes.
                    if (this.cycleBanners[i] == this.currentBanner)
                    {
                        if (i < cycleBanners.Count - 1)
                            showBanner(this.cycleBanners[i + 1]);
                        else
                            showBanner(this.cycleBanners[0]);

                        break;
                    }//end if
                }//end for
            }
            catch (Exception ex)
            {
                MyGlobals.LogException(MyGlobals.CurrentMethod(),
                    Caption.Settings_Exception_CategoryNumber,
                    Caption.Settings_ExceptionCaption,
                    Caption.Settings_GeneralError, ex);
            }
        }

        #endregion
    }
}
