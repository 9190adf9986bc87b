/*
 * Finishes a scan by quarantining the detected objects held by the results control, then restores
 * the UI and reports the outcome. scanOverCallBack brackets the work with
 * stopScanFM/stopCleanupManager calls and QuarantineManager event subscriptions. In between it
 * logs a threat entry, calls quarantineObjects and drops results whose objects are gone. It then
 * re-enables controls through Invoke, may open the browser reset wizard, prompts for a safe-mode
 * or normal reboot, and logs a cleaned entry. The finally block repeats the teardown so managers,
 * subscriptions and the quarantining flag are reset even when an exception escapes.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using AlraVia.GUI;
using AlraVia.Managers;


using Reason.rsEngine;
using static Reason.rsEngine.EventLogManager;
using static Reason.rsEngine.ScanManager;
using static Reason.rsEngine.ScanManager.Quarantine;
using Reason.rsEngine.Utilities;
using static Reason.rsEngine.Utilities.WebBrowserUtils;


#endregion

namespace AlraVia.Features
{
    #region

    #endregion

    internal partial class ctlFeature_Scan_Results : UserControl
    {
        /// <summary>
        /// ignoredState is never read; the parameter only lets the method match a state-taking
        /// callback signature.
        /// </summary>
        private void scanOverCallBack(object ignoredState)
        {
            try
            {
                /*
                 * Stop all timers and update controls
                 */
                Program.stopScanFM(true);
                // These calls with true are paired with the calls passing false after
                // quarantineObjects returns, and the finally block passes false again.
                Program.stopCleanupManager(true);

                // Subscribing before quarantineObjects lets this control's handlers receive
                // progress for each object. The matching -= works with a new delegate instance
                // because delegates compare equal by target and method.
                QuarantineManager.QuarantineDetailEvent += new QuarantineDetailEventHandler(QuarantineManager_QuarantineDetailEvent);
                QuarantineManager.QuarantineObjectCompleteEvent += new QuarantineObjectCompleteEventHandler(QuarantineManager_QuarantineObjectCompleteEvent);

                // Counters are reset for this run. The total is the detection count, e.g. 5
                // detections gives 5, and it is passed to every appendStatus call below.
                QuarantiningCountRemoved = 0;
                QuarantiningCountTotal = scanDetectionObjects.Count;

                /*
                    * Create our restore point if we are supposed to
                    */
                if (this.restorepoint == true)
                {
                    // The restore point is requested before any object is quarantined, and only
                    // when restorepoint is true.
                    Program.ofrmMain.appendStatus(LanguageManager.Translate(LanguageVariables.SecurityFeature_Restore_Point_String_6, "SecurityFeature_Restore_Point_String_6"), QuarantiningCountTotal, 1);
                    SystemUtils.createRestorePoint("SecurityFeature_Restore_Point_String_6");
                }

                // With no detections the status message is skipped, but the rest of the sequence
                // still runs.
                if (QuarantiningCountTotal > 0)
                    Program.ofrmMain.appendStatus(LanguageManager.Translate(LanguageVariables.SecurityFeature_Scan_Results_String_1, "SecurityFeature_Scan_Results_String_1"), QuarantiningCountTotal, 1);

                /*
                 * Log the event in our engine
                 */
                try
                {
                    // The title is Threat for exactly one detection and Threats for zero or
                    // several. The four counts split detections by Risk, e.g. 2 ConfirmedThreat
                    // and 1 Vulnerability give 2, 0, 1, 0. The category is empty here, unlike the
                    // Cleaned entry queued later.
                    EventLog log = new EventLog(
                        EventLogManager.EventLogTypes.Threat.ToString(),         // title
                        "",                                                                     // description
                        "",          // category
                        scanDetectionObjects.Count == 1 ? EventLogManager.EventLogTypes.Threat.ToString() : EventLogManager.EventLogTypes.Threats.ToString(),
                        0,
                        0,
                        this.scanDetectionObjects.Count(r => r.Risk == ScanObject.Risks.ConfirmedThreat),
                        this.scanDetectionObjects.Count(r => r.Risk == ScanObject.Risks.Threat),
                        this.scanDetectionObjects.Count(r => r.Risk == ScanObject.Risks.Vulnerability),
                        this.scanDetectionObjects.Count(r => r.Risk == ScanObject.Risks.PotentialRisk),
                        0,
                        Program.CurrentVersion
                        );
                    EventLogManager.addQueuedEventLog(log);
                }
                catch (Exception e)
                {

                    // A failure while building or queuing the log entry is recorded here and does
                    // not stop the quarantine that follows.
                    LogManager.logError(
                        LogManager.REPORT_ERROR,
                        LogManager.OBJECT_SbUserControl,
                        "scanOverCallBack()",
                        "{$85MO5Tnp5kK1cZVjAxNz$", 
e);
                }

                /*
                 * Quarantine the scan objects
                 */
                QuarantineResults quarantineResults = QuarantineManager.quarantineObjects(scanDetectionObjects, false);

                /*
                 * Remove our event handlers
                 */
                QuarantineManager.QuarantineDetailEvent -= new QuarantineDetailEventHandler(QuarantineManager_QuarantineDetailEvent);
                QuarantineManager.QuarantineObjectCompleteEvent -= new QuarantineObjectCompleteEventHandler(QuarantineManager_QuarantineObjectCompleteEvent);

                // Passing false now that quarantineObjects has returned pairs with the true calls
                // made before it.
                Program.stopScanFM(false);
                Program.stopCleanupManager(false);

                /*
                 * Remove all the successful ones from the list
                 */
                try
                {
                    // An entry is removed only when it is still listed and exists(false) reports
                    // it gone. E.g. of three detections where one could not be removed, that one
                    // stays listed.
                    foreach (ScanDetectionObject o in this.scanDetectionObjects)
                    {
                        if (!resultListContains(o.id))
                            continue;

                        if (o.exists(false))
                            continue;

                        removeResult(o.id, true);
                    }
                }
                catch (Exception rme)
                {

                    LogManager.logError(
                        LogManager.REPORT_ERROR,
                        LogManager.OBJECT_SbUserControl,
                        "scanOverCallBack()",
                        "{$ZM8WCQcudT8noVy7WbTZ5zBMZOA1CO9tHENWb0S5hhVb$47tadffZ3P9hFdRPWtId5gnl$", 
rme);
                }

                // Each control is re-enabled through Invoke so the change runs on its owning
                // thread. The IsDisposed check avoids invoking on a control torn down while
                // quarantine ran.
                if (!this.IsDisposed)
                    this.listScanResults.Invoke(new MethodInvoker(delegate
                    {
                        this.listScanResults.Enabled = true;
                    }));

                if (!this.IsDisposed)
                    this.ckHeader.Invoke(new MethodInvoker(delegate
                    {
                        this.ckHeader.Enabled = true;
                    }));

                if (!this.IsDisposed)
                    this.cmdQuarantine.Invoke(new MethodInvoker(delegate
                    {
                        this.cmdQuarantine.Enabled = true;
                    }));

                /*
                 * Update this control to done
                 */
                QuarantineManager_QuarantineDetailEvent(QuarantineDetails.Done, null, "");
                // The Done notice is passed by calling the handler directly, since the event
                // subscriptions are already removed. rescanComplete runs only when
                // scanState_checkVirus returns zero.
                if (scanState_checkVirus() == 0)
                    rescanComplete();

                /*
                 * Get the window handle for our main and bring it to the front
                 */
                Program.ofrmMain.EndRemovalProgress();

                try
                {
                // Browser handling runs only when HijackedWebBrowsers is non-empty. The wizard
                // receives only the successfully quarantined browser-tamper objects. An automatic
                // reset also needs the config switch, Program.IsICB and a provider other than
                // None. Errors here are logged so the reboot prompts still follow.
                if (HijackedWebBrowsers.Count() > 0)
                {
                    //Reset web browsers
                    List<ScanDetectionObject> BrowserHijackers = quarantineResults.SuccessScanDetectionObjects.FindAll(s => s.ObjectType == ScanDetectionObject.ObjectTypes.KnownLegalBrowserInformationTamper);
                    if (BrowserHijackers != null)
                    {
                        BrowserManager.OpenResetWizard(BrowserHijackers);
                    }

                    if (ConfigurationManager.isResetBrowsersEnabled() &&
                        Program.IsICB &&
                        this.ResetBrowserProvider != BrowserManager.ResetBrowserProviders.None)
                    {
                        BrowserManager.ResetBrowsers(this.ResetBrowserProvider, HijackedWebBrowsers);
                    }
                }
                }
                catch (Exception brre)
                {

                    LogManager.logError(
                        LogManager.REPORT_ERROR,
                        LogManager.OBJECT_SbUserControl,
                        "scanOverCallBack()",
                        "{$85MO5Tnp5kK1cZVjAxNz$", 
brre);
                }
                


                /*
                 * Show a message about needing to restart in safemode
                 */
                if (quarantineResults.SafeModeRequired == true)
                {
                    // Safe mode is checked first, so when both flags are set only the safe-mode
                    // path runs. bIsSafemode is set before safemodeReboot is requested.
                    Program.ShowMessagebox(Program.ofrmMain, LanguageManager.Translate("$36OzQyvijEAsqvm0g2AIhdHNkSh$", "{$GFNHSOB1NyjUGVZQCiQU6p516BwQ$") + "$" + LanguageManager.Translate("$", ""), LanguageManager.Translate("$9aE5CymK$0tB286nqGRJ$", "{$kecUqTlq5DdYroZQ5gQZbGP9L$"),
                        MessageBoxButtons.OK,
                        MessageBoxDefaultButton.Button1,
                        MessageBoxIcon.Error,
                        false,
                        250);

                    Program.bIsSafemode = true;

                    shutdownHandler.safemodeReboot();
                }
                else if (quarantineResults.RebootRequired == true)
                {
                    // Otherwise a required reboot is announced and rebootOS(true) requested. With
                    // neither flag set, no prompt appears.
                    Program.ShowMessagebox(Program.ofrmMain, LanguageManager.Translate("3Dn9H5LfzIMPZCzcWgNHql4EbVE", "{$nUPrFkJABI3z5SE6IvpQY2YH$"), LanguageManager.Translate("3Dn9H5LfzIMPZCzcWgNHql4EbVE", "{$7uWnTAS3FrrFM0AMK8zHvMtP$"),
                        MessageBoxButtons.OK,
                        MessageBoxDefaultButton.Button1,
                        MessageBoxIcon.Information,
                        false);

                    shutdownHandler.rebootOS(true);
                }


                // A second entry with the Cleaned category is queued after quarantine. Its counts
                // still come from the full detection list, not only from the successfully
                // quarantined objects.
                try
                {

                    /*
                     * Log the event in our engine
                     */
                    EventLog log = new EventLog(
                        EventLogManager.EventLogTypes.Threat.ToString(), // title
                        "", // description
                        EventLogManager.EventLogGroupings.Cleaned.ToString(), // category
                        scanDetectionObjects.Count == 1 ? EventLogManager.EventLogTypes.Threat.ToString() : EventLogManager.EventLogTypes.Threats.ToString(),
                        0,
                        0,
                        this.scanDetectionObjects.Count(r => r.Risk == ScanObject.Risks.ConfirmedThreat),
                        this.scanDetectionObjects.Count(r => r.Risk == ScanObject.Risks.Threat),
                        this.scanDetectionObjects.Count(r => r.Risk == ScanObject.Risks.Vulnerability),
                        this.scanDetectionObjects.Count(r => r.Risk == ScanObject.Risks.PotentialRisk),
                        0,
                        Program.CurrentVersion
                        );
                    EventLogManager.addQueuedEventLog(log);
                }
                catch (Exception e)
                {

                    LogManager.logError(
                        LogManager.REPORT_ERROR,
                        LogManager.OBJECT_SbUserControl,
                        "scanOverCallBack()",
                        "{$85MO5Tnp5kK1cZVjAxNz$", 
e);
                }

                Program.setQuarantining(false);
            }
            catch (System.InvalidOperationException ae)
            {

            }
            catch (Exception e)
            {

                // An InvalidOperationException ends the method without logging, whereas any other
                // exception is logged here; both paths continue into finally.
                LogManager.logError(
                    LogManager.REPORT_ERROR,
                    LogManager.OBJECT_SbUserControl,
                    "scanOverCallBack()",
                    "{$85MO5Tnp5kK1cZVjAxNz$", 
e);

            }
            finally
            {
                // Runs on every exit path, repeating the teardown from the try block so the
                // managers get their false calls, the handlers are detached and the quarantining
                // flag is cleared even after an exception.
                Program.stopScanFM(false);
                Program.stopCleanupManager(false);
                QuarantineManager.QuarantineDetailEvent -= new QuarantineDetailEventHandler(QuarantineManager_QuarantineDetailEvent);
                QuarantineManager.QuarantineObjectCompleteEvent -= new QuarantineObjectCompleteEventHandler(QuarantineManager_QuarantineObjectCompleteEvent);
                Program.setQuarantining(false);
            }
        }
    }
}
