/*
 * Asks a server for an update URL for this build, records what it found in settings flags, and can
 * download, verify and launch the installer. The out-parameter CheckUpdates reads markers in the
 * returned URL into UPDATE_hash, UPDATE_url and UPDATE_differs, logs an event and, outside
 * startup, either starts a download or shows an alert. getUpdatesFoundForCurrent reads those flags
 * back. The three-argument CheckUpdates, also reached through downloadUpdates, confirms with the
 * user and closes the main window. It then downloads Update.exe to the temp directory on a
 * thread-pool worker, checks its signer and runs it elevated, and a finally block on that worker
 * resets the updating state and clears the flags however the attempt ends.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

namespace AlraVia.Managers
{
    /// <summary>
    /// Stateless holder of static methods; all state it shares between calls lives in Settings and
    /// Program.
    /// </summary>
    internal class UpdateManager
    {
        /// <summary>
        /// Discards the results and passes isAbsoluteStartup as false, so an alert or a download
        /// may follow the check.
        /// </summary>
        internal static void CheckUpdates()
        {
            string updateURL;
            bool updateAvailable;
            bool criticalUpdate;
            CheckUpdates(out updateURL, out updateAvailable, out criticalUpdate, false);
        }

        /// <summary>
        /// The out values are assigned before the try, so if the server call throws and the catch
        /// swallows it, callers still get "" and false.
        /// </summary>
        internal static void CheckUpdates(out string updateURL, out bool updateAvailable, out bool criticalUpdate, bool isAbsoluteStartup)
        {
            //update info
            updateURL = "";
            updateAvailable = false;
            criticalUpdate = false;
            //Get version
            try
            {
                // A non-empty InternalVersion setting takes precedence; otherwise the running
                // Program.CurrentVersion is sent.
                string version = (string)Settings.getSettingString("InternalVersion");
                updateURL = (string)APIManager.getSoftwareUpdateURL(version.Length > 0 ? version : Program.CurrentVersion);

                // A reply of 10 characters or fewer counts as no usable URL, and then none of the
                // flags are touched; only ComputerSafe is written.
                if (updateURL.Length > 10)
                {
                    // This is a plain substring test, so a URL carrying "safe-update=" also
                    // contains "update=" and sets both flags; for example "…?safe-update=1" leaves
                    // UPDATE_hash and UPDATE_url both "1".
                    if (updateURL.Contains("update="))
                    {
                        updateAvailable = true;
                        Settings.setSetting("UPDATE_hash", "1");
                    }
                    else
                    {
                        Settings.setSetting("UPDATE_hash", "");
                    }

                    criticalUpdate = false;

                    if (updateURL.Contains("safe-update="))
                    {
                        updateAvailable = true;
                        Settings.setSetting("UPDATE_url", "1");
                    }
                    else
                    {
                        Settings.setSetting("UPDATE_url", "");
                    }

                    // UPDATE_differs is cleared only when no marker was found and
                    // SoftwareUpdatePending is empty; either condition alone sets it to "1".
                    if (!updateAvailable && (string)Settings.getSettingString("SoftwareUpdatePending") == "")
                    {
                        Settings.setSetting("UPDATE_differs", "");
                    }
                    else
                    {
                        Settings.setSetting("UPDATE_differs", "1");
                    }

                    if (updateURL.ToLower().Contains(".exe?"))
                    {
                        updateURL = updateURL.Substring(0, updateURL.ToLower().IndexOf(".exe") + 4);
                    }

                    // The status field is "Silent" when criticalUpdate is set, otherwise
                    // "Available" or "UpToDate". The URL logged is the trimmed one.
                    EventLogManager.sendEventLog(new EventLogManager.EventLog("SoftwareUpdated", updateURL, "=(", criticalUpdate ? "Silent" : updateAvailable ? "Available" : "UpToDate", 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion), true);

                    // At absolute startup the check only records flags and the event, with no UI
                    // and no download.
                    if (!isAbsoluteStartup)
                    {
                        Program.setStayOpened(false);

                        if (updateAvailable)
                        {
                            if (criticalUpdate)
                            {
                                // Passes showDialogs false and silent true, so the download path
                                // skips the confirmation box and tooltips.
                                CheckUpdates(false, true, updateURL);
                            }
                            else
                            {
                                AlertManager.showAlert(AlertManager.AlertTypes.SoftwareUpdateRequired, null);
                            }
                        }
                    }
                }

                // Stamped after every check that did not throw, including one that got a short
                // reply.
                Settings.setSetting("ComputerSafe", DateTime.Now.ToString());
            }
            catch (Exception ex)
            {
                // We could not details, the server didn't reply...
                LogManager.logError("dbg", "UpdateManager", "CheckUpdates()", "", ex);
            }
        }

        /// <summary>Whether the last check found an update for the running version (its "update=" or "safe-update=" marker).</summary>
        internal static bool getUpdatesFoundForCurrent()
        {
            // Only the exact string "1" written by the check counts; a cleared value or any other
            // text reads as no update.
            return Settings.getSettingString("UPDATE_hash") == "1" || Settings.getSettingString("UPDATE_url") == "1";
        }

        /// <summary>
        /// Forwards unchanged to the three-argument CheckUpdates.
        /// </summary>
        internal static void downloadUpdates(bool showDialogs, bool silent, string updateURL)
        {
            CheckUpdates(showDialogs, silent, updateURL);
        }

        internal static void CheckUpdates(bool showDialogs, bool silent, string updateURL)
        {
            try
            {
                // When updates are blocked, the method returns without touching settings, and a
                // message appears only for a non-silent call with dialogs.
                if (Program.isUpdateBlocked())
                {
                    if (!silent && showDialogs)
                    {
                        Program.showMessageBox(null, LanguageManager.getSection("SoftwareUpdateBlocked", "SoftwareUpdateBlockedTitle"), LanguageManager.getSection("SoftwareUpdateBlocked", "SoftwareUpdateBlockedText"), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Asterisk, false);
                    }
                    return;
                }

                // Short-circuit order means the Yes/No box is shown only when the call is neither
                // silent nor dialog-free; otherwise the update proceeds directly.
                if (silent || !showDialogs || Program.showMessageBox(null, LanguageManager.getSection("SoftwareUpdateConfirm", "SoftwareUpdateConfirmTitle"), LanguageManager.getSection("SoftwareUpdateConfirm", "SoftwareUpdateConfirmText"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, MessageBoxIcon.Question, false) == DialogResult.Yes)
                {
                    // If an update is already running, the call does nothing and shows nothing.
                    if (!Program.isUpdateInProgress())
                    {
                        // On Windows 8 and later the tooltip uses the store-worded text, otherwise
                        // the plain one; the form's log line uses the store text either way.
                        if (Program.ofrmMain != null && !Program.ofrmMain.IsDisposed && !silent)
                        {
                            Program.showToolTip("", OSVersion.IsAboveOrEqual(WindowsVersion.Win8) ?
                                LanguageManager.getSection("Dashboard_Updates", "Dashboard_Updates_CheckingMSStore") :
                                LanguageManager.getSection("Dashboard_Updates", "Dashboard_Updates_Checking"), ToolTipIcon.None, 1000);

                            Program.ofrmMain.logMessage(LanguageManager.getSection("Dashboard_Updates", "Dashboard_Updates_CheckingMSStore"));
                        }

                        // Stamped before the download starts and cleared again once an installer
                        // has been launched.
                        Settings.setSetting("SoftwareUpdateLastCheck", DateTime.Now.ToString());

                        try
                        {
                            // The visible main form is closed and cleaned up before the work is
                            // queued; any exception here is ignored so it cannot stop the update.
                            if (Program.ofrmMain != null && Program.ofrmMain.Visible)
                            {
                                Program.ofrmMain.Close();
                                Program.ofrmMain.cleanupAfterClose();
                            }
                        }
                        catch
                        {
                        }

                        // The rest runs on a thread-pool thread and the caller returns at once.
                        // The outer catch does not see failures in here; the worker's own catch
                        // logs them.
                        ThreadPool.QueueUserWorkItem(delegate
                        {
                            try
                            {
                                try
                                {
                                    string version = (string)Settings.getSettingString("InternalVersion");
                                    updateURL = updateURL.ToLower().StartsWith("http://") ? updateURL : (string)APIManager.getSoftwareUpdateURL(version.Length > 0 ? version : Program.CurrentVersion);

                                    // The same length rule as the check: 10 characters or fewer
                                    // means there is nothing to download.
                                    if (updateURL.Length > 10)
                                    {
                                        EventLogManager.sendEventLog(new EventLogManager.EventLog("SoftwareUpdated", "", "Software was updated, the application will restart in a moment! ", silent ? "Silent" : "", 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion), true);

                                        // Paired with the finally at the end of the worker, which
                                        // sets it back to false.
                                        Program.setIsUpdating(true);

                                        // Flags are cleared before downloading, so
                                        // getUpdatesFoundForCurrent returns false while this
                                        // attempt runs.
                                        Settings.setSetting("UPDATE_differs", "");
                                        Settings.setSetting("UPDATE_hash", "");
                                        Settings.setSetting("UPDATE_url", "");

                                        // The path held in tempFolder is a file, Update.exe in the
                                        // user temp directory. Any leftover copy is deleted first
                                        // so an old file cannot pass the existence check below.
                                        string tempFolder = Path.Combine(Path.GetTempPath(), "Update.exe");
                                        if (File.Exists(tempFolder))
                                        {
                                            File.Delete(tempFolder);
                                        }

                                        // Bug Reason.Checks fix, to have more control of webclient, proxy, etc
                                        WebClientEx downloader = new WebClientEx();

                                        try
                                        {
                                            // Proxy choice: with no configured proxy, NetUtils
                                            // supplies one only if it says one is required; with a
                                            // manual proxy, it is used when non-null; any other
                                            // type keeps the client's default.
                                            APIManager.ProxyTypes proxyType = APIManager.getCurrentProxyType();

                                            if (proxyType == APIManager.ProxyTypes.None)
                                            {
                                                // If no proxy defined lets see if we require one
                                                if (NetUtils.requiresWebProxy())
                                                {
                                                    // no proxy setting in current machine is valid, lets ask NetUtils:getWebProxy()
                                                    downloader.Proxy = NetUtils.getWebProxy();
                                                }
                                            }
                                            else if (proxyType == APIManager.ProxyTypes.Manual)
                                            {
                                                WebProxy mProxy = (WebProxy)APIManager.getManualProxy();
                                                if (mProxy != null)
                                                {
                                                    downloader.Proxy = mProxy;
                                                }
                                            }

                                            if (Manager.DebugMode)
                                            {
                                                LogManager.logDebugEvent("dbg", "Trying to fetch AutoUpdate from " + updateURL);
                                            }

                                            // The download is synchronous and blocks the worker.
                                            // If it throws, the finally below disposes the client,
                                            // the later temp-file removal is skipped, and the
                                            // worker's catch logs the error.
                                            downloader.DownloadFile(new Uri(updateURL), tempFolder);

                                            Thread.Sleep(500);

                                            if (File.Exists(tempFolder))
                                            {
                                                // The installer is run only when its signer name
                                                // equals the expected publisher string exactly; the
                                                // comparison is ordinal and case-sensitive.
                                                string certificationFingerprint = FileSystemUtils.getSignerName(tempFolder);

                                                if (certificationFingerprint.Equals("Example Software Publisher"))
                                                {
                                                    // Recorded before the launch, so it is set even if
                                                    // starting the process then fails.
                                                    Settings.setSetting("SoftwareUpdateLastInstall", DateTime.Now.ToString());

                                                    try
                                                    {
                                                        if (Manager.DebugMode)
                                                        {
                                                            LogManager.logDebugEvent("dbg", "Executing: " + tempFolder);
                                                        }

                                                        // Success and failure here are only logged in debug
                                                        // mode; in both cases the same follow-up steps run
                                                        // afterwards.
                                                        if (ProcessesUtils.executeProcessElevated(tempFolder, "", ProcessWindowStyle.Normal))
                                                        {
                                                            if (Manager.DebugMode)
                                                            {
                                                                LogManager.logDebugEvent("dbg", "Sucessfully C/P execution");
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (Manager.DebugMode)
                                                            {
                                                                LogManager.logDebugEvent("dbg", "Execution went wrong!");
                                                            }
                                                        }

                                                        Thread.Sleep(100);

                                                        Program.setStayOpened(false);
                                                        // Clearing this undoes the stamp made before the
                                                        // download once an installer has been started.
                                                        Settings.setSetting("SoftwareUpdateLastCheck", "");

                                                        try
                                                        {
                                                            if (Program.ofrmMain != null && !Program.ofrmMain.IsDisposed)
                                                            {
                                                                // The worker is not the UI thread, so the dashboard
                                                                // refresh is marshalled with BeginInvoke when the
                                                                // form requires it.
                                                                if (Program.ofrmMain.InvokeRequired)
                                                                {
                                                                    Program.ofrmMain.BeginInvoke((MethodInvoker)delegate () { Program.ofrmMain.updateDashboard(); });
                                                                }
                                                                else
                                                                {
                                                                    Program.ofrmMain.updateDashboard();
                                                                }
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                    catch (Exception ex) /* failed */
                                                    {
                                                        // Reached only by exceptions from the launch and its
                                                        // follow-up steps; a download failure is caught
                                                        // further out.
                                                        LogManager.logError("dbg", "UpdateManager", "CheckUpdates()", "", ex);

                                                        EventLogManager.sendEventLog(new EventLogManager.EventLog("SoftwareUpdated", "Execution of fetched AutoUpdate failed", "-(", silent ? "Silent" : "", 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion), true);
                                                    }
                                                }
                                                else
                                                {
                                                    // A signer mismatch means the file is never run; the
                                                    // cleanup below deletes it.
                                                    EventLogManager.sendEventLog(new EventLogManager.EventLog("SoftwareUpdated", "Fetched signature doesn't match our signature!", "-(", silent ? "Silent" : "", 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion), true);
                                                }
                                            }
                                            else
                                            {
                                                if (Manager.DebugMode)
                                                {
                                                    LogManager.logDebugEvent("dbg", "Downloaded but the file doesn't come in a integer location: " + tempFolder);
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            // Runs whether the download succeeded or threw.
                                            if (downloader != null)
                                            {
                                                downloader.Dispose();
                                            }
                                        }

                                        try
                                        {
                                            // Deletes the downloaded file after the launch call
                                            // has returned or the signer check has rejected it;
                                            // failures here are ignored.
                                            if (File.Exists(tempFolder))
                                            {
                                                File.Delete(tempFolder);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else
                                    {
                                        // Nothing new
                                        if (!silent && Program.ofrmMain != null && !Program.ofrmMain.IsDisposed)
                                        {
                                            // The up-to-date tooltip and dashboard refresh appear
                                            // only for a non-silent call while the main form
                                            // exists.
                                            Program.showToolTip("", LanguageManager.getSection("Dashboard_Updates", "Dashboard_Updates_UpToDate"), ToolTipIcon.None, 1000);
                                            Program.ofrmMain.updateToday();
                                            Program.ofrmMain.refreshUpdateStatus();
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LogManager.logError("dbg", "UpdateManager", "CheckUpdates()", "", ex);
                                }
                            }
                            finally
                            {
                                // The updating state is reset and the flags are cleared however
                                // the worker ends: success, rejection, nothing new, or an
                                // exception.
                                Program.setIsUpdating(false);
                                Settings.setSetting("UPDATE_differs", "");
                                Settings.setSetting("UPDATE_hash", "");
                                Settings.setSetting("UPDATE_url", "");
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers the blocked check, the dialogs, the form closing and queueing the work,
                // not the worker itself.
                LogManager.logError("dbg", "UpdateManager", "CheckUpdates()", "", ex);
            }
        }
    }
}
