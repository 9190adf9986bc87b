/*
 * Runs one scan pass in stages, each in its own try block, so a failing stage is logged and the
 * next one still runs. It first checks that the API can be reached and, if not, asks whether to
 * retry. It then optionally updates signatures and, in ICB mode, refreshes the whitelist. Finally
 * it sets the shared Program scan flags, runs ScanManager.scan and resets the flags. Label changes
 * are posted to the UI thread with BeginInvoke, and ScanComplete is run there with Invoke, which
 * waits for it.
 */
using AlraVia;
using AlraVia.Managers;
using Reason.rsEngine;
using System;
using Reason.garraRen;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;

namespace AlraVia.Features
{
    internal partial class ctlFeature_Scan : System.Windows.Forms.UserControl
    {
                                
        /// <summary>
        /// The state argument is not read; Paths and ScanType decide what is scanned. When the user
        /// aborts or a quiet mode cannot connect, the method returns before any scan runs.
        /// </summary>
        private void ScanStart(object ignoredState)
        {
            try
            {
                try
                {
                    // The OK value is overwritten on every pass through the out parameter; the
                    // reset at 35 makes each retry start clean.
                    APIManager.canConnectToAPI_Errors connectErrors = APIManager.canConnectToAPI_Errors.OK;
                    DialogResult response = DialogResult.Abort;
                    do
                    {
                        if (!this.IsDisposed == true)
                        {
                            this.lblScanCategory.BeginInvoke((MethodInvoker)delegate
                            {
                                this.lblScanCategory.Text = LanguageManager.GetString("str_quick_verify_engine", "Verifying aFence");
                            });
                        }

                        connectErrors = APIManager.canConnectToAPI_Errors.OK;
                        // A successful check leaves the loop at once, so no dialog is shown and
                        // the method moves on to the signature stage.
                        if (APIManager.canConnectToAPI(out connectErrors, false, true))
                        {
                            break;
                        }

                        if (Manager.DebugMode == true) { LogManager.logDebugEvent("ctlFeature_Scan", "canConnectToAPI failed: " + connectErrors.ToString() + "..."); }
                        
                        response = DialogResult.Abort;
                        // Quiet modes show no dialog: they clear the scan flags and, on the UI
                        // thread, finish and return to Home. Invoke waits for that work to end
                        // before the method returns.
                        if ((Program.QuiteMode) || (Program.OOBEModeQuite))
                        {
                            StopScanButton();
                            Program.SetScanInProgress(false);
                            Program.SetScanRunning(false);
                            Program.SetScanStopRequested(false);

                            if (!this.IsDisposed == true)
                            {
                                this.Invoke(new MethodInvoker(delegate ()
                                {
                                    ScanComplete();
                                    Program.ShowFeature(frmMain.Features.Home, null);
                                }));
                            }
                            return;
                        }
                        else if (connectErrors == APIManager.canConnectToAPI_Errors.InvalidLicense)
                        {
                            // An invalid license gets the subscription message, and any other
                            // error gets the internet message; both offer Abort, Retry and Ignore.
                            response = Program.MessageBoxShow(ParentForm, 
                                LanguageManager.GetString("str_scan_start_subscription_error_1", "be"), 
                                LanguageManager.GetString("str_could_not_complete_scan", "Could not complete scan"),
                                MessageBoxButtons.AbortRetryIgnore, MessageBoxDefaultButton.Button1, MessageBoxIcon.Error, false);
                        }
                        else
                        {
                            response = Program.MessageBoxShow(ParentForm, 
                                LanguageManager.GetString("str_scan_start_internet_error_1", "be"), 
                                LanguageManager.GetString("str_could_not_complete_scan", "Could not complete scan"),
                                MessageBoxButtons.AbortRetryIgnore, MessageBoxDefaultButton.Button1, MessageBoxIcon.Error, false);
                        }

                        // Abort or Cancel ends things the same way as a quiet mode. Retry repeats
                        // the loop, which checks the connection again. Ignore leaves the loop, so
                        // the scan goes on without a working connection.
                        if ((response == DialogResult.Abort) || (response == DialogResult.Cancel))
                        {
                            StopScanButton();
                            Program.SetScanInProgress(false);
                            Program.SetScanRunning(false);
                            Program.SetScanStopRequested(false);

                            if (!this.IsDisposed == true)
                            {
                                this.Invoke(new MethodInvoker(delegate ()
                                {
                                    ScanComplete();
                                    Program.ShowFeature(frmMain.Features.Home, null);
                                }));
                            }
                            return;
                        }
                    } while (response == DialogResult.Retry); //loop until a user acknowledges being unable to connect
                }
                catch (Exception ex)
                {
                    // An exception here is only logged, and the method goes on to the update
                    // stage.
                    LogManager.logError("ctlFeature_Scan", "ScanStart", "4", "16", ex);
                }

                try
                {
                    if (!this.IsDisposed == true)
                    {
                        this.lblScanCategory.BeginInvoke((MethodInvoker)delegate
                        {
                            this.lblScanCategory.Text = LanguageManager.GetString("str_quick_scan_querying_for_updates", "Querying for Updates");
                        });
                    }

                    // The label shows "No Updates Found" before the update is tried. It is
                    // replaced only when updateSignatures returns true.
                    if (SignatureManager.shouldCheckSignatures())
                    {
                        if (!this.IsDisposed == true)
                        {
                            this.lblScanCategory.BeginInvoke((MethodInvoker)delegate
                            {
                                this.lblScanCategory.Text = LanguageManager.GetString("str_quick_scan_no_updates_found", "No Updates Found");
                            });
                        }

                        if (SignatureManager.updateSignatures(false, EngineServiceManager.isEngineServiceIninitialized()) == true)
                        {
                            // The version is read into a local before BeginInvoke, so the posted
                            // delegate shows the value read at this point.
                            long version = SignatureManager.getSignaturesVersion();
                            if (!this.IsDisposed == true)
                            {
                                this.lblScanCategory.BeginInvoke((MethodInvoker)delegate
                                {
                                    this.lblScanCategory.Text = LanguageManager.GetString("str_quick_scan_updating_to_version", "Updating to Version") + version + "...";
                                });
                            }

                            // The worker pauses one second after a successful update before going
                            // on to the next stage.
                            Thread.Sleep(1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogManager.logError("ctlFeature_Scan", "ScanStart", "4", "34", ex);
                }

                try
                {
                    if (Program.IsICB == true)
                    {
                        bool whitelistDue = true;
                        // If the ICB directory is missing or has no .icb files, whitelistDue stays
                        // true and the update is forced whatever the last update date was.
                        string icbDir = Path.GetDirectoryName(GlobalLists.GlobalListsFilePath("*.icb"));
                        if (Directory.Exists(icbDir) && Directory.GetFiles(icbDir, "*.icb").Length > 0)
                        {
                            DateTime lastCheck = DateTime.Now;
                            var diff = lastCheck.Ticks - Settings.getSettingDateTime("LastWhiteListUpdate").Ticks;
                            TimeSpan ts = new TimeSpan(diff);
                            // The rule is strictly more than seven days. For example, 8 days since
                            // LastWhiteListUpdate gives 8 > 7, so the list is updated; exactly 7.0
                            // days is not due.
                            whitelistDue = ts.TotalDays > 7;
                        }

                        // The whitelist is only fetched with an active subscription. The timestamp
                        // is written only if updateWhitelist returns without throwing, so a failed
                        // fetch is tried again on the next scan.
                        if (whitelistDue && Program.GetSubscriptionStatus() == SubscriptionManager.SubscriptionStatuses.SubscriptionActive)
                        {
                            if (!this.IsDisposed == true)
                            {
                                this.lblScanCategory.BeginInvoke((MethodInvoker)delegate
                                {
                                    this.lblScanCategory.Text = LanguageManager.GetString("str_checking_subscription_whitelist", "Checking Whitelist");
                                });
                            }
                            APIManager.updateWhitelist();
                            Settings.setSetting("LastWhiteListUpdate", DateTime.Now);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogManager.logError("ctlFeature_Scan", "ScanStart", "4", "34", ex);
                }
                
                try
                {
                    // The start event is queued with the scan type and the current version; its
                    // numeric counters are all zero.
                    EventLogManager.addQueuedEventLog(new EventLogManager.EventLog("ctlFeature_Scan", "starting scan", "", ScanType.ToString(), 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion + ""));
                    Program.SetCurrentScanType(ScanType);
                    Program.SetScanInProgress(true);
                    Program.SetScanRunning(true);
                    Program.SetScanStopRequested(false);
                    Program.SetScanProgress(0);
                    // Cure mode is passed only when DefaultAction is exactly "Cure", since string
                    // == compares case-sensitively. The flags above are set before this call so
                    // the rest of the program sees a running scan.
                    ScanManager.scan(ScanType, Paths, Settings.getSettingString("DefaultAction") == "Cure");
                    Program.SetScanInProgress(false);
                    Program.SetScanRunning(false);
                    Program.SetScanStopRequested(false);
                }
                catch (Exception ex)
                {
                    LogManager.logError("ctlFeature_Scan", "ScanStart", "4", "38", ex);
                }
                finally
                {
                    // The finally block clears the in-progress and running flags even when the
                    // scan throws; the stop-requested flag is reset only on the normal path at
                    // 184.
                    Program.SetScanInProgress(false);
                    Program.SetScanRunning(false);
                }

                // This runs after the scan stage whether the scan succeeded or failed, because
                // that stage catches its own exceptions.
                StopScanButton();

                if (!this.IsDisposed == true) { this.Invoke(new DelegateScanComplete(ScanComplete)); }
            }
            catch (Exception ex)
            {
                // The outer catch logs exceptions that no stage catches, such as those from
                // StopScanButton or the final Invoke.
                LogManager.logError("ctlFeature_Scan", "ScanStart", "4", "39", ex);
            }
        } //ScanStart
    }

}
