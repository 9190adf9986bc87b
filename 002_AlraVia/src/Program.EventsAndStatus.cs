/*
 * Forwards scan, protection and language notifications to subscribed event handlers and keeps
 * shared status (running and finished flags, scan type, progress, threat count) in step with them
 * before refreshing the UI. Each entry point wraps its work in try/catch and sends failures to
 * LogError, so no exception reaches the caller. OnProtectionEvent is the dispatch point for
 * detections: it either counts and alerts, or hands matched items to silent handling. Status
 * refreshes run at once on the UI thread or are queued, and RefreshStatusInBackground runs one on
 * a queued work item.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Reason.garraRen;
using static Reason.rsEngine.ProtectionManagerClient;

namespace AlraVia
{
    static partial class Program
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaiseScanStarted(Reason.rsEngine.ScanManager.ScanTypes scanType)
        {
            try
            {
                // State is set before ScanStartedEvent fires, so subscribers that read the running
                // flag, finished flag or scan type already see the new scan.
                SetScanRunning(true);
                SetScanFinished(false);
                SetCurrentScanType(scanType);
                // Handlers are invoked only when at least one is subscribed; invoking a null
                // delegate would throw into the catch below.
                if (ScanStartedEvent != null)
                {
                    ScanStartedEvent();
                }

                RefreshMainForm(ofrmMain);
            }
            catch (Exception ex)
            {
                LogError(EncodedStrings.Get(92), EncodedStrings.Get(141846), EncodedStrings.Get(145952), EncodedStrings.Get(132), ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaiseScanCompleted()
        {
            try
            {
                // Only the running flag is cleared here; the finished flag is left as it is.
                SetScanRunning(false);
                if (ScanCompletedEvent != null)
                {
                    ScanCompletedEvent();
                }

                RefreshStatus(false);
            }
            catch (Exception ex)
            {
                LogError(EncodedStrings.Get(92), EncodedStrings.Get(141846), EncodedStrings.Get(145984), EncodedStrings.Get(132), ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaiseScanProgress(int progress)
        {
            try
            {
                if (ScanProgressEvent != null)
                {
                    ScanProgressEvent(progress);
                }

                // Below 100 the scan is marked running; at 100 or above the flag is left
                // unchanged, so only RaiseScanCompleted clears it. For example, 99 sets it, 100
                // does nothing to it.
                if (progress < 100)
                {
                    SetScanRunning(true);
                }

                // The value is stored after the handlers run, so subscribers are called before the
                // stored progress changes.
                SetScanProgress(progress);
            }
            catch (Exception ex)
            {
                LogError(EncodedStrings.Get(92), EncodedStrings.Get(141846), EncodedStrings.Get(146020), EncodedStrings.Get(132), ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaiseProtectionUpdate()
        {
            try
            {
                if (ProtectionUpdateEvent != null)
                {
                    ProtectionUpdateEvent();
                }

                RefreshStatus(false);
            }
            catch (Exception ex)
            {
                LogError(EncodedStrings.Get(92), EncodedStrings.Get(141846), EncodedStrings.Get(146054), EncodedStrings.Get(132), ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaiseLanguageChange()
        {
            // Unlike the other raisers, a language change only notifies subscribers and triggers
            // no status refresh.
            try
            {
                if (LanguageChangeEvent != null)
                {
                    LanguageChangeEvent();
                }
            }
            catch (Exception ex)
            {
                LogError(EncodedStrings.Get(92), EncodedStrings.Get(141846), EncodedStrings.Get(146096), EncodedStrings.Get(132), ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void OnProtectionEvent(ProtectionEvents protectionEvent, object data, bool notify)
        {
            bool handleSilently = false;
            try
            {
                // A handled detection is always counted, even in silent mode; only the alert
                // depends on silent mode.
                if (protectionEvent == ProtectionEvents.DetectionHandled)
                {
                    AddThreatCount(1);
                    if (!IsSilentMode())
                    {
                        ShowAlert(Managers.AlertManager.AlertTypes.DetectionHandled, data);
                    }
                }
                else if (protectionEvent == ProtectionEvents.Detection)
                {
                    // Returning here skips recording, counting and alerting for the detection.
                    if (IsAppClosing() || IsScanSilent() || IsAlertBlocked())
                    {
                        return;
                    }

                    // data must be non-null from here on; a null would throw on ToString and end
                    // in the catch block.
                    RecordDetection(data.ToString());
                    handleSilently = false;
                    // The checks run in order and the first match wins: exclusions, then trusted
                    // items, then a global list fetched by key.
                    if (IsExcluded(data.ToString(), true))
                    {
                        handleSilently = true;
                    }
                    else if (IsTrusted(data.ToString(), true))
                    {
                        handleSilently = true;
                    }
                    else if (IsInList(data.ToString(), Reason.rsEngine.GlobalLists.getGlobalLists(EncodedStrings.Get(35866)), true))
                    {
                        handleSilently = true;
                    }

                    if (handleSilently)
                    {
                        // Silently handled items are recorded but not added to the threat count.
                        HandleDetectionSilently(data.ToString());
                    }
                    else
                    {
                        // Unmatched detections are counted and alerted; silent mode is not checked
                        // on this path, only the guards above.
                        AddThreatCount(1);
                        ShowAlert(Managers.AlertManager.AlertTypes.DetectionUnhandled, data);
                    }
                }
                else if (protectionEvent == ProtectionEvents.DetectionSafemodeRequired)
                {
                    if (IsAppClosing() || IsScanSilent() || IsAlertBlocked())
                    {
                        return;
                    }

                    ShowAlert(Managers.AlertManager.AlertTypes.DetectionSafemodeRequired, data);
                }
                else if (protectionEvent == ProtectionEvents.DetectionRebootRequired)
                {
                    if (IsAppClosing() || IsScanSilent() || IsAlertBlocked())
                    {
                        return;
                    }

                    ShowAlert(Managers.AlertManager.AlertTypes.DetectionRebootRequired, data);
                }
                else if (protectionEvent == ProtectionEvents.ProtectionStateChanged)
                {
                    // State changes bypass the closing, silent-scan and blocked-alert guards and
                    // always refresh.
                    RefreshProtectionState();
                }
                else if (protectionEvent == ProtectionEvents.Unchecky)
                {
                    // This alert depends on silent mode and its own setting, not on the guards
                    // used for detections.
                    if (IsSilentMode() || !IsUncheckyAlertEnabled())
                    {
                        return;
                    }

                    // When data is null or an empty string, a fixed joined text is shown instead.
                    ShowAlert(Managers.AlertManager.AlertTypes.Unchecky, data != null && data.ToString().Length > 0 ? data.ToString() : JoinText(EncodedStrings.Get(146134), EncodedStrings.Get(146226)));
                }
            }
            catch (Exception ex)
            {
                LogError(EncodedStrings.Get(92), EncodedStrings.Get(141846), EncodedStrings.Get(146380), EncodedStrings.Get(132), ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveThreatFile(object filePath)
        {
            try
            {
                // filePath must be a string; the cast throws otherwise and the error is logged.
                List<int> pids = Reason.rsEngine.Utilities.ProcessesUtils.getPIDsFromFilePath((string)filePath);
                if (pids.Count > 0)
                {
                    foreach (int pid in pids)
                    {
                        // Each process found for the path is suspended, unless it already is, and
                        // then killed, so nothing still runs from the file when it is deleted.
                        if (!IsProcessSuspended(pid))
                        {
                            SuspendProcess(pid);
                        }

                        KillProcess(pid);
                    }
                }

                RemoveFileFromDisk(filePath);
                ClearFileReferences(filePath);
                // Failures writing the event log entry are swallowed, so they neither reach the
                // outer handler nor get logged.
                try
                {
                    AddEventLogEntry(new Reason.rsEngine.EventLogManager.EventLog(EncodedStrings.Get(8960), (string)GetFileName(filePath), EncodedStrings.Get(63830), EncodedStrings.Get(9006), 0, 0, 0, 0, 0, 0, 0, (string)GetUserName()), true);
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                LogError(EncodedStrings.Get(92), EncodedStrings.Get(141846), EncodedStrings.Get(146380), EncodedStrings.Get(146450), ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddToCounter(int amount)
        {
            try
            {
                // The stored value is parsed, added to, and written back only if the sum is
                // positive. For example, stored 3 plus -5 gives -2, so the setting keeps 3.
                int counter = ParseInt(0, ReadSetting(EncodedStrings.Get(19392)));
                counter += amount;
                if (counter > 0)
                {
                    WriteSetting(EncodedStrings.Get(19392), counter);
                }
            }
            catch (Exception ex)
            {
                LogError(EncodedStrings.Get(92), EncodedStrings.Get(141846), EncodedStrings.Get(146496), EncodedStrings.Get(132), ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void UpdateStatus(bool refresh, bool deferred, bool noEvents)
        {
            try
            {
                // The refresh runs immediately only when it is not deferred and the caller is on
                // the UI thread; otherwise it is queued. noEvents is only passed on in the queued
                // case.
                if (!deferred && IsOnUiThread())
                {
                    RefreshStatus(refresh);
                }
                else
                {
                    QueueStatusRefresh(refresh, noEvents);
                }
            }
            catch (Exception ex)
            {
                LogError(EncodedStrings.Get(92), EncodedStrings.Get(141846), EncodedStrings.Get(146548), EncodedStrings.Get(132), ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RefreshStatusInBackground(bool noEvents)
        {
            // The state object carries noEvents to the work item, whose Run method does the
            // refresh later; this method returns without waiting for it.
            StatusRefreshState refreshState = new StatusRefreshState();
            refreshState.noevents = noEvents;
            try
            {
                QueueWorkItem(new WaitCallback(refreshState.Run));
            }
            catch (Exception ex)
            {
                LogError(EncodedStrings.Get(92), EncodedStrings.Get(141846), EncodedStrings.Get(146548), EncodedStrings.Get(132), ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void UpdateSubscriptionStatus(bool force, bool quiet)
        {
            try
            {
                // The stored status is replaced only when it differs from the last one.
                SubscriptionManager.SubscriptionStatuses status = CheckSubscriptionStatus();
                if (GetLastSubscriptionStatus() != status)
                {
                    SetLastSubscriptionStatus(status);
                }

                // The main form is refreshed only if it exists and is not disposed.
                if (ofrmMain != null && !IsFormDisposed(ofrmMain))
                {
                    RefreshMainForm(ofrmMain);
                }

                // StatusUpdatedEvent fires on every call, whether or not the status changed.
                if (StatusUpdatedEvent != null)
                {
                    StatusUpdatedEvent();
                }
            }
            catch (Exception ex)
            {
                LogError(EncodedStrings.Get(92), EncodedStrings.Get(141846), EncodedStrings.Get(146576), EncodedStrings.Get(132), ex);
            }
        }
    }
}
