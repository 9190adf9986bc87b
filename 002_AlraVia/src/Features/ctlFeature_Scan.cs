/*
 * Runs the scan screen's start, pause, resume, cancel and progress steps for a scan that does its
 * work off the UI thread. Scan_Start resets the counters and labels, shows the scan panel, starts
 * a three-second timer and queues ScanStart on the thread pool, after storing the scan type and
 * paths that the queued work reads. Pause, resume and cancel work by setting flags on ScanManager
 * and FileScanManager, which the scan work is left to check. The local ScanPaused field gates
 * update_ScanProgress, so progress reports are dropped while paused or cancelling. Label changes
 * from progress reports go through Invoke, and the end of a scan is posted to the UI thread with
 * BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Reason.rsEngine;
using AlraVia.GUI;
using AlraVia.Managers;

namespace AlraVia.Features
{
    partial class ctlFeature_Scan : UserControl
    {
        #region Methods

        private void Scan_Start(ScanManager.ScanTypes ScanType, List<string> Paths)
        {
            try
            {
                // Zeroing the counters and starting a fresh detection list keeps figures from an
                // earlier scan out of this one; clearing ScanPaused matters because
                // update_ScanProgress ignores every report while it is true.
                currentScanPercent = 0;
                currentCountDetections = new List<string>();
                currentScanCount = 0;
                currentScanMaxCount = 0;
                ScanPaused = false;
                lblScanType.Visible = true;
                lblScanCategory.Visible = true;
                lblScanCategory.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "GettingReadyForText");
                lblScanDetail.Visible = true;
                lblScanDetail.Text = "";

                lblScanCount.Visible = true;
                lblScanCount.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "FilesScannedText").Replace("[COUNT]", "0");
                lblScanDetections.Visible = true;
                lblScanDetections.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "DetectionsFoundText").Replace("[COUNT]", "0");
                lblScanStatusDetails.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "ScanInProgressText", ctlLanguageManager.Tooltips.NA) + " ";
                lblScanStatusPercent.Text = "0%";
                // Quick and Advanced scans use a scheduled-scan tooltip when ScheduledScan is set,
                // Custom and Rootkit have one form each, and any other scan type falls back to the
                // quick-scan title.
                if (ScanType == ScanManager.ScanTypes.Quick)
                    if (ScheduledScan)
                    {
                        lblScanType.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "QuickScanText", ctlLanguageManager.Tooltips.ScheduledScan).ToUpper();
                    }
                    else
                    {
                        lblScanType.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "QuickScanText", ctlLanguageManager.Tooltips.NA).ToUpper();
                    }
                else
                    if (ScanType == ScanManager.ScanTypes.Advanced)
                {
                    if (ScheduledScan)
                    {
                        lblScanType.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "DeepScanText", ctlLanguageManager.Tooltips.ScheduledScan).ToUpper();
                    }
                    else
                    {
                        lblScanType.Text = lblScanType.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "DeepScanText", ctlLanguageManager.Tooltips.NA).ToUpper();
                    }
                }
                else if (ScanType == ScanManager.ScanTypes.Custom)
                {
                    lblScanType.Text = lblScanType.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "CustomScanText", ctlLanguageManager.Tooltips.NA).ToUpper();
                }
                else if (ScanType == ScanManager.ScanTypes.Rootkit)
                {
                    lblScanType.Text = lblScanType.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "RootkitScanText", ctlLanguageManager.Tooltips.NA).ToUpper();
                }
                else
                    lblScanType.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "QuickScanText", ctlLanguageManager.Tooltips.NA).ToUpper();


                cmdScanPause.Visible = true;
                cmdScanPause.Enabled = true;
                cmdScanPause.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "PauseText", ctlLanguageManager.Tooltips.NA);
                cmdScanCancel.Visible = true;
                cmdScanCancel.Enabled = true;
                cmdScanCancel.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "CancelText", ctlLanguageManager.Tooltips.NA);

                panelPreScan.Visible = false;
                panelScan.Visible = true;

                // A new timer is created on each start and fires timerScanFudge_Tick every 3000 ms
                // on the UI thread until it is stopped elsewhere.
                timerScanFudge = new System.Windows.Forms.Timer();
                timerScanFudge.Interval = 3000;
                timerScanFudge.Tick += new EventHandler(this.timerScanFudge_Tick);
                timerScanFudge.Start();

                this.drawScanProgress();

                // The type and paths are stored before the work is queued, so the queued ScanStart
                // and update_ScanProgress read this scan's values; the rootkit count rule below
                // depends on SelectedScanType.
                SelectedScanType = ScanType;
                ScanPaths = Paths;
                //Start Scan Asynchronously, through the start worker's checks
                ThreadPool.QueueUserWorkItem(ScanStart);
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the panel may already be showing the
                // scan layout even though no work was queued.
                LogManager.logError("ctlFeature_Scan", "Scan_Start", "An error was encountered trying to start the Quick Scan", "9506", ex);
            }

        }
        /// <summary>
        /// Nothing happens unless ScanManager reports a scan in progress.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (ScanManager.IsScanning)
                {
                    // The scan is paused before the confirm dialog opens, so scanning halts while
                    // the user decides; answering No calls do_scan_unpause and the scan carries
                    // on.
                    if (!ScanManager.pauseScan)
                        do_scan_pause();

                    if (Program.Pop(this.ParentForm, LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "DoYouCancelText", ctlLanguageManager.Tooltips.NA), LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "DoYouCancelTitle", ctlLanguageManager.Tooltips.NA), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, MessageBoxIcon.Question, false) == DialogResult.Yes)
                        do_scan_cancel();
                    else
                        do_scan_unpause();
                }
            }
            catch (Exception ex)
            {
                LogManager.logError("ctlFeature_Scan", "Scan_Start", "", "9506", ex);
            }
        }

        /// <summary>
        /// Cancelling goes through the pause state: ScanPaused is set so later progress reports are
        /// ignored, while both manager pause flags are cleared so work waiting on a pause can move
        /// on and see the cancel flags.
        /// </summary>
        internal void do_scan_cancel()
        {
            try
            {
                ScanPaused = true;
                ScanManager.pauseScan = false;
                FileScanManager.pauseBulkScan = false;
                lblScanStatusDetails.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "CancellingText", ctlLanguageManager.Tooltips.NA);
                // Disabling both buttons stops a second pause or cancel from being issued while
                // the scan winds down.
                cmdScanCancel.Enabled = false;
                cmdScanPause.Enabled = false;
                // DoEvents lets the cancelling text and the disabled buttons paint before the
                // cancel flags are set.
                Application.DoEvents();
                ScanManager.cancelScan = true;
                FileScanManager.cancelBulkScan = true;
            }
            catch (Exception ex)
            {
                LogManager.logError("ctlFeature_Scan", "Scan_Start", "An error was encountered trying to cancel the scan", "9506", ex);
            }
        }
        /// <summary>
        /// The toggle follows ScanManager.pauseScan rather than the local ScanPaused, so it matches
        /// the flag that the scan work reads.
        /// </summary>
        private void cmdPauseResume_Click(object sender, EventArgs e)
        {
            if (ScanManager.pauseScan)
            {
                do_scan_unpause();
            }
            else
            {
                do_scan_pause();
            }
        }
        /// <summary>
        /// Clearing ScanPaused lets the next scan's progress through; BeginInvoke posts
        /// show_ScanEnded to the UI thread without waiting, and is skipped once the control is
        /// disposed.
        /// </summary>
        private void scan_Ended()
        {
            try
            {
                ScanPaused = false;
                if (!this.IsDisposed)
                {
                    this.BeginInvoke(new MethodInvoker(show_ScanEnded));
                }
            }
            catch (Exception ex)
            {
                LogManager.logError("ctlFeature_Scan", "Scan_Start", "An error was encountered trying to finish the scan", "9506", ex);
            }
        }
        /// <summary>
        /// ScanPaused is set first so progress reports stop updating the screen at once; the button
        /// text, colour and a DoEvents repaint come before the manager pause flags are raised.
        /// </summary>
        private void do_scan_pause()
        {
            try
            {
                ScanPaused = true;
                Program.setScanPaused(true);
                cmdScanPause.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "ResumeText", ctlLanguageManager.Tooltips.NA);
                cmdScanPause.BackColor = Color.DimGray;
                Application.DoEvents();
                ScanManager.pauseScan = true;
                FileScanManager.pauseBulkScan = true;
                // Disabling the progress picture marks the progress display as inactive while
                // paused.
                pictScanProgress.Enabled = false;
                lblScanStatusDetails.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "ScanIsPausedText", ctlLanguageManager.Tooltips.NA);
                Program.ofrmMain.showScanPaused();
            }
            catch (Exception ex)
            {
                LogManager.logError("ctlFeature_Scan", "Scan_Start", "An error was encountered trying to pause the scan", "9506", ex);
            }
        }
        /// <summary>
        /// This mirrors do_scan_pause in the same order, clearing the local flag, the program state
        /// and both manager pause flags, and restoring the button text and colour.
        /// </summary>
        private void do_scan_unpause()
        {
            try
            {
                ScanPaused = false;
                Program.setScanPaused(false);
                cmdScanPause.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "PauseText", ctlLanguageManager.Tooltips.NA);
                cmdScanPause.BackColor = Color.Transparent;
                Application.DoEvents();
                ScanManager.pauseScan = false;
                FileScanManager.pauseBulkScan = false;
                pictScanProgress.Enabled = true;
                lblScanStatusDetails.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "ResumingText", ctlLanguageManager.Tooltips.NA);
                Program.ofrmMain.showScanResumed();
            }
            catch (Exception ex)
            {
                LogManager.logError("ctlFeature_Scan", "Scan_Start", "An error was encountered trying to pause the scan", "9506", ex);
            }
        }
        /// <summary>
        /// Progress is shown only when not paused: the message is trimmed to its last path segment,
        /// the count advances, the detail label is set, and then, unless the scan is cancelled, the
        /// progress drawing and the count label are refreshed.
        /// </summary>
        private void update_ScanProgress(int scanPercent, string msg)
        {
            try
            {
                if (ScanPaused)
                    return;
                int pos = 0;
                // Find the last backslash so only the file name part is shown. For example,
                // "C:\a\b.exe" gives pos 4, which shows "...\b.exe". A message with no backslash,
                // or an empty one, keeps pos 0 and is shown whole.
                for (; pos < msg.Length && msg.IndexOf("\\", pos + 1) > -1; )
                {
                    pos = msg.IndexOf("\\", pos + 1);
                }
                // When the total is unknown (zero), the count is not capped.
                if (currentScanMaxCount > 0)
                {
                    // With a known total, each report adds 1, capped at the total. For example,
                    // with a total of 10 and a count of 9, the count becomes 10.
                    currentScanCount++;

                    currentScanCount = Math.Min(currentScanMaxCount, currentScanCount);
                }
                else
                {
                    // Rootkit scans take their count from the scan results instead of counting
                    // reports; for example, a ScanCount of 5 shows 4, and missing results show 0.
                    if (SelectedScanType == ScanManager.ScanTypes.Rootkit)
                        currentScanCount = (ScanManager.currentScanResults != null ? ScanManager.currentScanResults.ScanCount : 1) - 1;// remove the digest from the count
                    else
                        currentScanCount++;
                }
                try
                {
                    // Invoke runs the label change on the control's thread and waits for it; an
                    // exception here, for example from a control that is already disposed, is
                    // swallowed so the count still updates.
                    lblScanDetail.Invoke(new MethodInvoker(delegate { lblScanDetail.Text = "..." + msg.Substring(pos); }));
                }
                catch (Exception)
                { }
                // A cancelled scan stops here, so neither the progress drawing nor the count label
                // changes after cancelling.
                if (CheckCancel())
                    return;

                drawScanProgress();
                try
                {
                    lblScanCount.Invoke(new MethodInvoker(delegate { lblScanCount.Text = LanguageManager.getString(ctlLanguageManager.FormControls.ctlFeature_Scan, "FilesScannedText", ctlLanguageManager.Tooltips.NA).Replace("[COUNT]", currentScanCount.ToString()); }));
                }
                catch (Exception)
                { }
            }
            catch (Exception ex)
            {
                // Outer failures are logged with the same source tags used throughout this file,
                // and the report is dropped.
                LogManager.logError("ctlFeature_Scan", "Scan_Start", "", "9506", ex);
            }
        }
        #endregion
    }
}
