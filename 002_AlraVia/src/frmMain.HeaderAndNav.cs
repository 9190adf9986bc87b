/*
 * Shows or hides header links, the top-nav scanning indicator, its tooltip and the wait overlay on
 * the main form, with each change paired with a method that undoes it.
 */
using System;
using System.Windows.Forms;
using Reason.rsEngine;

namespace AlraVia
{
    internal partial class frmMain : BaseControls.frmBase
    {
        #region Help Methods

        /// <summary>
        /// Hides the buy and activate header links; resetSecurityRestrictions makes both visible
        /// again.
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
            // Clears the scanning flag on TopNavScan and hides the indicator.
            TopNavScan.IsScanning = false;
            this.TopNavScanning.Visible = false;
        }
        void setActiveMalwareScanNav()
        {
            TopNavScan.IsScanning = true;
            this.TopNavScanning.Visible = true;
            // Raises the indicator above overlapping sibling controls so it stays visible.
            TopNavScanning.BringToFront();
        }

        /// <summary>
        /// Only sets the tooltip text on TopNavScanning; nothing here starts an animation.
        /// </summary>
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
            this.panelOverlay.Visible = true;
        }

        #endregion

    }
}
