/*
 * Keeps the main form's header and top navigation bar in step with licence, subscription and scan
 * state. UpdateHeaderText reads the configured licence mode and the current subscription status,
 * passes the matching subscription to the licence manager, sets the header details text, and then
 * shows or hides the buy and activate links. The scan methods show, hide or update a scanning
 * indicator in the top navigation. Each change is moved onto the thread that owns the control,
 * either waiting with Invoke or not waiting with BeginInvoke. Every method catches and logs its
 * own exceptions, tagged with the module and form name, instead of passing them to the caller.
 */
#region Using Statements
using System;
using System.Media;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using AlraVia.Managers;
using AlraVia.BaseControls;
using Reason.garraRen;
using Reason.rsEngine;
#endregion

namespace AlraVia
{
    internal partial class frmMain : frmBase
    {
        #region void UpdateHeaderText
        /// <summary>
        /// NoInlining stops the JIT from folding this method into its callers, so it keeps its own
        /// frame in stack traces; the same attribute sits on every method here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        
        internal void UpdateHeaderText()
        {
          try
          {
            // The status is read once, so the licence branches and the link-visibility step
            // further down all act on the same value.
            SubscriptionManager.SubscriptionStatuses status = SubscriptionManager.SubscriptionStatus;

            // The licence mode is checked first and the status second. A pair that matches no
            // branch, such as Full mode with status None, leaves the header text and the licence
            // manager untouched.
            if (ConfigurationManager.LicenseMode == ConfigurationManager.LicenseModes.Full)
            {
              if (status == SubscriptionManager.SubscriptionStatuses.Active)
              {
                LicenseManager.ApplyActiveSubscription();
                HeaderDetailsText = "";
              }
              else if (status == SubscriptionManager.SubscriptionStatuses.Expired)
              {
                LicenseManager.ApplyExpiredSubscription();
                HeaderDetailsText = "";
              }
              else if (status == SubscriptionManager.SubscriptionStatuses.Inactive)
              {
                HeaderDetailsText = "";
              }
              else if (status == SubscriptionManager.SubscriptionStatuses.Pending)
              {
                HeaderDetailsText = "";
              }
            }
            else if (ConfigurationManager.LicenseMode == ConfigurationManager.LicenseModes.Trial)
            {
              if (status == SubscriptionManager.SubscriptionStatuses.Active)
              {
                LicenseManager.ApplyActiveSubscription();
                HeaderDetailsText = "";
              }
              else if (status == SubscriptionManager.SubscriptionStatuses.Expired)
              {
                LicenseManager.ApplyExpiredSubscription();
                HeaderDetailsText = "";
              }
              else if (status == SubscriptionManager.SubscriptionStatuses.Inactive)
              {
                HeaderDetailsText = "";
              }
              else if (status == SubscriptionManager.SubscriptionStatuses.Pending)
              {
                HeaderDetailsText = "";
              }
            }
            else if (ConfigurationManager.LicenseMode == ConfigurationManager.LicenseModes.Removal)
            {
              if (status == SubscriptionManager.SubscriptionStatuses.Active)
              {
                LicenseManager.ApplyActiveSubscription();
                HeaderDetailsText = "";
              }
              else if (status == SubscriptionManager.SubscriptionStatuses.None
                    || status == SubscriptionManager.SubscriptionStatuses.Expired
                    || status == SubscriptionManager.SubscriptionStatuses.Inactive)
              {
                // In Removal mode, None, Expired and Inactive all share this branch, and none of
                // them calls ApplyExpiredSubscription, unlike Expired in the other three modes.
                HeaderDetailsText = "";
              }
              else if (status == SubscriptionManager.SubscriptionStatuses.Pending)
              {
                HeaderDetailsText = "";
              }
            }
            else if (ConfigurationManager.LicenseMode == ConfigurationManager.LicenseModes.RemovalTrial)
            {
              if (status == SubscriptionManager.SubscriptionStatuses.Active)
              {
                LicenseManager.ApplyActiveSubscription();
                HeaderDetailsText = string.Concat("", "");
              }
              else if (status == SubscriptionManager.SubscriptionStatuses.Expired)
              {
                LicenseManager.ApplyExpiredSubscription();
                HeaderDetailsText = string.Concat("", "");
              }
              else if (status == SubscriptionManager.SubscriptionStatuses.Inactive)
              {
                HeaderDetailsText = string.Concat("", "");
              }
              else if (status == SubscriptionManager.SubscriptionStatuses.Pending)
              {
                HeaderDetailsText = string.Concat("", "");
              }
            }

            // Invalidate marks the header area for repainting, so the new details text shows on
            // the next paint.
            HeaderDetails.Invalidate();

            // Link visibility depends on the status alone, not on the licence mode. Active hides
            // both links, and any other status, None included, shows them.
            if (status == SubscriptionManager.SubscriptionStatuses.Active)
            {
              // The disposal check comes first because touching child controls or calling Invoke
              // on a disposed form throws, and the catch below would only log it.
              if (!IsDisposed)
              {
                if (InvokeRequired)
                {
                  // Invoke blocks until the delegate has run on the form's thread. On this path
                  // setSecurityRestrictions runs in place of the two direct visibility assignments
                  // below.
                  Invoke(new MethodInvoker(setSecurityRestrictions));
                }
                else
                {
                  lnkHeaderBuy.Visible = false;
                  lnkHeaderActivate.Visible = false;
                }
              }
            }
            else
            {
              if (!IsDisposed)
              {
                if (InvokeRequired)
                {
                  Invoke(new MethodInvoker(resetSecurityRestrictions));
                }
                else
                {
                  lnkHeaderBuy.Visible = true;
                  lnkHeaderActivate.Visible = true;
                }
              }
            }
          }
          catch (Exception ex)
          {
            // The exception is logged and not rethrown, so callers always see a normal return.
            LogManager.logError(Program.moduleName, "frmMain", "Error occured methods UpdateHeade", "", ex);
          }
        }
        #endregion

        #region void TryResetTopNavText
        [MethodImpl(MethodImplOptions.NoInlining)]
        
        private void TryResetTopNavText()
        {
          try
          {
            // ResetTopNavText already has its own try/catch, so this wrapper only logs what
            // escapes that inner handler.
            this.ResetTopNavText();
          }
          catch (Exception ex)
          {
            LogManager.logError(Program.moduleName, "frmMain", "Error occured methods TryResetTopNavT", "", ex);
          }
        }
        #endregion

        #region void TrySettingScanningTopNav
        [MethodImpl(MethodImplOptions.NoInlining)]
        
        private void TrySettingScanningTopNav()
        {
          try
          {
            this.SettingScanningTopNav();
          }
          catch (Exception ex)
          {
            LogManager.logError(Program.moduleName, "frmMain", "Error occured methods TrySettingSca", "", ex);
          }
        }
        #endregion

        #region void UpdateTopThreats
        [MethodImpl(MethodImplOptions.NoInlining)]
        
        private void UpdateTopThreats(int percent)
        {
        try
        {
          // BeginInvoke returns at once. The lambda captures the current value of percent, so
          // passing 40 later runs SetTopThreatsPercent(40) on the control's thread, whatever the
          // caller does meanwhile.
          TopNavScanning.BeginInvoke(new MethodInvoker(() => SetTopThreatsPercent(percent)));
        }
        catch (Exception ex)
        {
          LogManager.logError(Program.moduleName, "frmMain", "Error occured methods UpdateTopThr", "", ex);
        }
        }
        #endregion

        #region void SettingScanningTopNav
        [MethodImpl(MethodImplOptions.NoInlining)]
        
        internal void SettingScanningTopNav()
        {
          try
          {
            // On the owning thread the scan flag is cleared and the indicator hidden directly.
            // From any other thread the same work goes to setInactiveMalwareScanNav through a
            // blocking Invoke.
            if (!TopNavScanning.InvokeRequired)
            {
              TopNavScan.IsScanning = false;
              TopNavScanning.Visible = false;
            }
            else
            {
              TopNavScanning.Invoke(new MethodInvoker(setInactiveMalwareScanNav));
            }
          }
          catch (Exception ex)
          {
            LogManager.logError(Program.moduleName, "frmMain", "Error occured methods SettingSca", "", ex);
          }
        }
        #endregion

        #region void ResetTopNavText
        [MethodImpl(MethodImplOptions.NoInlining)]
        
        internal void ResetTopNavText()
        {
        try
        {
          // Both conditions must hold. For example, a running scan while another feature is loaded
          // brings the indicator up. With the Scan feature loaded, or with no scan running,
          // nothing changes and the indicator stays as it was.
          if (ScanManager.IsScanning && LoadedFeature != Features.Scan)
          {
            if (TopNavScanning.InvokeRequired)
            {
              TopNavScanning.Invoke(new MethodInvoker(setActiveMalwareScanNav));
            }
            else
            {
              TopNavScan.IsScanning = true;
              TopNavScanning.Visible = true;
              // BringToFront moves the indicator to the top of its siblings' z-order, so
              // overlapping navigation controls do not cover it.
              TopNavScanning.BringToFront();
            }
          }
        }
        catch (Exception ex)
        {
          LogManager.logError(Program.moduleName, "frmMain", "Error occured methods ResetTopNavT", "", ex);
        }
        }
        #endregion

        #region void ScanningStarted
        [MethodImpl(MethodImplOptions.NoInlining)]
        
        internal void ScanningStarted()
        {
          try
          {
            // BeginInvoke lets the caller go on without waiting for the UI. If the control's
            // handle has not been created yet, BeginInvoke throws InvalidOperationException, and
            // that is logged below.
            TopNavScanning.BeginInvoke(new MethodInvoker(ShowScanStarted));
          }
          catch (Exception ex)
          {
            LogManager.logError(Program.moduleName, "frmMain", "Error occured methods ScanningStarte", "", ex);
          }
        }
        #endregion

        #region void ScanningCompleted
        [MethodImpl(MethodImplOptions.NoInlining)]
        
        internal void ScanningCompleted()
        {
          try
          {
            // This uses the same non-waiting pattern as ScanningStarted. Both post to the same
            // thread's message queue, so a start posted before a completion is handled first.
            TopNavScanning.BeginInvoke(new MethodInvoker(ShowScanCompleted));
          }
          catch (Exception ex)
          {
            LogManager.logError(Program.moduleName, "frmMain", "Error occured methods ScanningComplete", "", ex);
          }
        }
        #endregion
    }
}
