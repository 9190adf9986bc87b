/*
 * Routes requests for main-window features onto the window's UI thread, mirrors two reboot flags
 * into the registry, and starts or stops the core protection service. LoadFeature marshals the
 * call with Invoke and then hands off to LoadFeatureEx, which either builds a new frmMain or tells
 * the existing one to switch feature. ShowCachedScanResults and StartFullScan are built on
 * LoadFeature. ActivateCoreAndProtection checks license and subscription state before starting
 * protection. DeactivateCoreAndProtection asks the user to confirm, then shuts the core down on a
 * thread-pool thread. Most entry points log exceptions through LogManager instead of letting them
 * escape.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Reason;
using Reason.garraRen;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using static Reason.rsEngine.ScanManager;
using static Reason.garraRen.SubscriptionManager;
using AlraVia.Managers;

namespace AlraVia
{
    internal static partial class Program
    {
        /// <summary>
        /// The getter returns only the in-memory field and never reads the registry. The setter
        /// keeps the registry in step: true writes FlagValue under the RebootRequired key and false
        /// deletes that value.
        /// </summary>
        internal static bool RebootRequired
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _RebootRequired;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _RebootRequired = value;
                if (_RebootRequired)
                {
                    RegistryUtils.SetRegValue(RegistryKeys.RebootRequired, RegistryKeys.FlagValue);
                }
                else
                {
                    RegistryUtils.DeleteRegValue(RegistryKeys.RebootRequired);
                }
            }
        }

        /// <summary>
        /// Same pattern as RebootRequired, but it persists to the SafeModeRebootRequired registry
        /// value instead.
        /// </summary>
        internal static bool SafeModeRebootRequired
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _SafeModeRebootRequired;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _SafeModeRebootRequired = value;
                if (_SafeModeRebootRequired)
                {
                    RegistryUtils.SetRegValue(RegistryKeys.SafeModeRebootRequired, RegistryKeys.FlagValue);
                }
                else
                {
                    RegistryUtils.DeleteRegValue(RegistryKeys.SafeModeRebootRequired);
                }
            }
        }

        /// <summary>
        /// Forwards with forceLoad false. The three-argument overload already catches its own
        /// exceptions, so this catch only sees failures outside that call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadFeature(frmMain.Features featureToLoad, object optionalParam)
        {
            try
            {
                LoadFeature(featureToLoad, optionalParam, forceLoad: false);
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "C# LogException:", "byte fence GUI load failed", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadFeature(frmMain.Features featureToLoad, object optionalParam, bool forceLoad)
        {
            // The delegate re-enters this same overload. Once it runs on the UI thread,
            // InvokeRequired is false and the else branch is taken, so it does not loop.
            MethodInvoker methodInvoker = new MethodInvoker(delegate
            {
                LoadFeature(featureToLoad, optionalParam, forceLoad);
            });
            try
            {
                // When no form exists yet, this overload does nothing. LoadFeatureEx is the path
                // that creates a form from scratch.
                if (ofrmMain == null)
                {
                    return;
                }

                // A disposed form skips Invoke and reaches LoadFeatureEx on the calling thread,
                // which then builds a replacement form on that thread.
                if (!ofrmMain.IsDisposed && ofrmMain.InvokeRequired)
                {
                    ofrmMain.Invoke(methodInvoker);
                }
                else
                {
                    LoadFeatureEx(featureToLoad, optionalParam, forceLoad);
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "C# LogException:", "byte fence GUI load failed", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadFeatureEx(frmMain.Features featureToLoad, object optionalParam)
        {
            LoadFeatureEx(featureToLoad, optionalParam, forceLoad: false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadFeatureEx(frmMain.Features featureToLoad, object optionalParam, bool forceLoad)
        {
            try
            {
                // Records whether the form was created in this call. The flag decides below
                // whether the form is forced to the front.
                bool flag = false;
                if (ofrmMain == null || ofrmMain.IsDisposed)
                {
                    ofrmMain = new frmMain(featureToLoad, optionalParam, forceLoad, false);
                    flag = true;
                }
                else
                {
                    ofrmMain.LoadFeature(featureToLoad, optionalParam, forceLoad);
                }

                // Only a form that already existed is pushed forward (forceFront = !flag). A fresh
                // form is refreshed without forcing focus. For example, if the form is reused,
                // flag is false and forceFront is true.
                if (!ofrmMain.IsDisabled)
                {
                    ofrmMain.Refresh(forceVisible: false, forceFront: !flag);
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "C# LogException:", "byte fence loadfeatureex load failed", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void UpdateProgress()
        {
            try
            {
                if (ofrmMain != null)
                {
                    if (!ofrmMain.IsDisposed && ofrmMain.InvokeRequired)
                    {
                        // Re-runs this method on the UI thread. On that pass InvokeRequired is
                        // false, so the static frmMain.UpdateProgress runs there.
                        ofrmMain.Invoke(new MethodInvoker(UpdateProgress));
                    }
                    else
                    {
                        frmMain.UpdateProgress();
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "C# LogException:", "byte fence bring form to front failed", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowCachedScanResults()
        {
            try
            {
                if (ofrmMain == null)
                {
                    return;
                }

                // If the form already shows a scan or its results, the cache is not reloaded. The
                // window is only refreshed and brought forward.
                if (ofrmMain.LoadedFeature == frmMain.Features.Scan || ofrmMain.LoadedFeature == frmMain.Features.ScanResults)
                {
                    ofrmMain.Refresh(forceVisible: false, forceFront: true);
                }
                else
                {
                    string cachedResultsFile = (string)ScanResultsCache.GetCachedResultsFile();
                    // An empty path means there is no cached result, and the method ends without
                    // touching the form.
                    if (cachedResultsFile.Length > 0)
                    {
                        ScanResults scanResults = (ScanResults)ScanResultsCache.Load(cachedResultsFile, false);
                        if (scanResults != null)
                        {
                            LoadFeature(frmMain.Features.ScanResults, scanResults);
                        }

                        // This refresh runs even when Load returned null. In that case the form
                        // comes forward still showing its current feature.
                        ofrmMain.Refresh(forceVisible: false, forceFront: true);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "C# LogException:", "byte fence show scanresults failed", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartFullScan()
        {
            // The scan type travels as optionalParam, so frmMain receives ScanTypes.Full when it
            // opens the Scan feature.
            LoadFeature(frmMain.Features.Scan, ScanTypes.Full);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ProtectionManager.ErrorsStart ActivateCoreAndProtection(bool showMessageBoxes)
        {
            return ActivateCoreAndProtection(showMessageBoxes, forceStart: false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ProtectionManager.ErrorsStart ActivateCoreAndProtection(bool showMessageBoxes, bool forceStart)
        {
            ProtectionManager.ErrorsStart result = ProtectionManager.ErrorsStart.Success;
            // Filled by the start call below with error detail text. That text is appended to the
            // failure message only when it is non-empty.
            string empty = string.Empty;

            try
            {
                // A core that is already running counts as success, and the license checks are
                // skipped.
                if (ProtectionManager.IsCoreRunning())
                {
                    MainForm.RefreshStatus();
                    return ProtectionManager.ErrorsStart.Success;
                }

                // forceStart bypasses the license gate. Otherwise starting is allowed unless the
                // license mode is Free or Trial and the subscription is None, Expired or Canceled.
                // For example, Trial with Expired gives LicenseRequired, while Free with an active
                // subscription is allowed.
                bool flag = forceStart;
                if (!flag)
                {
                    flag = true;
                    ConfigurationManager.LicenseModes licenseMode = ConfigurationManager.LicenseMode;
                    if (licenseMode == ConfigurationManager.LicenseModes.Free || licenseMode == ConfigurationManager.LicenseModes.Trial)
                    {
                        SubscriptionStatuses subscriptionStatus = SubscriptionManager.SubscriptionStatus;
                        if (subscriptionStatus == SubscriptionStatuses.None || subscriptionStatus == SubscriptionStatuses.Expired || subscriptionStatus == SubscriptionStatuses.Canceled)
                        {
                            flag = false;
                        }
                    }
                }

                if (!flag)
                {
                    // The prompt appears only when showMessageBoxes is set. Answering Yes opens
                    // the purchase page in the browser, and LicenseRequired is returned either
                    // way.
                    if (showMessageBoxes && Pop(null, Properties.Resources.SubscriptionRequiredMessage, Properties.Resources.SubscriptionRequiredTitle, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, MessageBoxIcon.Asterisk, false) == DialogResult.Yes)
                    {
                        ProcessesUtils.executeProcessWebBrowser(getReportUrl(Properties.Resources.PurchaseLinkName, Properties.Resources.PurchaseLinkSource), true, true);
                    }

                    return ProtectionManager.ErrorsStart.LicenseRequired;
                }

                // The bool return says whether the start call itself went through. result carries
                // the specific ErrorsStart outcome, which can still be a failure code when the
                // bool is true.
                if (Reason.rsEngine.ProtectionManagerClient.start(out result, out empty, default_thread: true))
                {
                    // The customer request and subscription refresh run after any start that went
                    // through, whatever value result holds.
                    ConfigurationManager.SendAddCustomerRequest();
                    SubscriptionManager.Refresh();
                    if (result == ProtectionManager.ErrorsStart.Success)
                    {
                        // The ProtectionActivated registry marker is written only on a Success
                        // outcome. The balloon tooltip likewise appears only on success, and only
                        // when message boxes are allowed.
                        RegistryUtils.SetRegValue(RegistryKeys.ProtectionActivated, RegistryKeys.FlagValue);
                        MainForm.RefreshStatus();
                        if (showMessageBoxes)
                        {
                            MainForm.ShowBalloonTooltip(string.Empty, LanguageManager.getSection(Properties.Resources.Configuration, Properties.Resources.BALLOON_PROTECTION_ACTIVATED), ToolTipIcon.Info, 5000);
                        }
                    }
                    else
                    {
                        MainForm.RefreshStatus();
                    }
                }
                else if (showMessageBoxes)
                {
                    // The failure dialog is shown only when start returned false and
                    // showMessageBoxes is set. Error details are wrapped in the resource prefix
                    // and suffix when present.
                    Pop(null, LanguageManager.getSection(Properties.Resources.Configuration, Properties.Resources.BF_CORE_NOT_RUNNING_TEXT) + ((empty.Length > 0) ? string.Concat(Properties.Resources.ErrorDetailsPrefix, empty, Properties.Resources.ErrorDetailsSuffix) : ""), LanguageManager.getSection(Properties.Resources.Configuration, Properties.Resources.BF_CORE_NOT_RUNNING_TITLE), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Hand, false);
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "C# LogException:", "byte fence activate core and protection failed", ex);
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DeactivateCoreAndProtection(bool deactivatePermanently)
        {
            bool result = false;
            WaitCallback waitCallback = null;
            try
            {
                // A core that is not running needs no shutdown, so this returns true without
                // asking the user.
                if (!ProtectionManager.IsCoreRunning())
                {
                    MainForm.RefreshStatus();
                    return true;
                }

                // The default button is No (Button2), so pressing Enter keeps protection running.
                if (Pop(null, LanguageManager.getSection(Properties.Resources.Configuration, Properties.Resources.AreYouSureDeactivateAlraVia), LanguageManager.getSection(Properties.Resources.Configuration, Properties.Resources.UAC_WINDOW_TITLE), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, MessageBoxIcon.Question, false) == DialogResult.Yes)
                {
                    result = true;
                }

                if (result)
                {
                    if (waitCallback == null)
                    {
                        // Shutdown runs on a thread-pool thread so the caller is not blocked. When
                        // deactivatePermanently is set, the software license is deactivated before
                        // the core is shut down.
                        waitCallback = delegate
                        {
                            if (deactivatePermanently)
                            {
                                ConfigurationManager.DeactivateSoftwareLicense();
                            }

                            ProtectionManager.ShutDown(ProtectionManager.ProtectType.Core);
                        };
                    }

                    ThreadPool.QueueUserWorkItem(waitCallback);
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "C# LogException:", "byte fence deactivate core and protection failed", ex);
            }

            // true means the user confirmed and the shutdown was queued, not that it has finished.
            // false means the user declined or an exception was logged.
            return result;
        }
    }
}
