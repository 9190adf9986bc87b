/*
 * Keeps the tray icon, its tooltip and its context menu in step with the subscription and
 * protection state, as part of the main form. UpdateNotifyIconState reads SubscriptionManager and
 * ProtectionManagerClient, picks a text and icon, and hands them to setters that marshal onto the
 * UI thread when called from another thread. Menu items are enabled and relabelled each time the
 * context menu opens. Clicks either route to OpenMainUI or queue slower work on the thread pool.
 * Exceptions are caught and logged with a per-method tag, not rethrown.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Reason.garraRen;
using Reason.rsEngine;
using File = System.IO.File;

namespace AlraVia {
    internal partial class frmMain : AlraVia.BaseControls.frmBase {
        internal NotifyIcon notifyIconMain;
        private ToolStripMenuItem menuNotifyOpen;
        private ToolStripMenuItem menuNotifyActivateBuy;
        private ToolStripMenuItem menuNotifyScan;
        private ToolStripMenuItem menuNotifyProtection;
        private ToolStripMenuItem menuNotifyProtectionEnable;
        private ToolStripMenuItem menuNotifyProtectionDisable;
        private ToolStripMenuItem menuNotifyDEBUG;

        /// <summary>
        /// Starts from "Not Active" with the disabled icon. An Active or DemoActive subscription
        /// switches to "Protecting" with the normal icon, then drops back to "Not Protecting" and
        /// the disabled icon when protection is off or paused. DemoInactive keeps the "Not Active"
        /// text but shows the notification icon; any other status keeps both defaults.
        /// </summary>
        internal void UpdateNotifyIconState() {
            try {
                var t = Program.PRODUCT_NAME + " - Not Active";
                var icon = Properties.Resources.icon_16_dis;
                if (SubscriptionManager.Status == SubscriptionManager.SubscriptionStatuses.Active ||
                    SubscriptionManager.Status == SubscriptionManager.SubscriptionStatuses.DemoActive) {
                    t = Program.PRODUCT_NAME + " - Protecting";
                    icon = Properties.Resources.icon_16;

                    // True when protection isn't running, or is running but paused.
                    if (!ProtectionManagerClient.IsProtecting ||
                        ProtectionManagerClient.IsProtecting && ProtectionManagerClient.ProtectionPaused) {
                        t = Program.PRODUCT_NAME + " - Not Protecting";
                        icon = Properties.Resources.icon_16_dis;
                    }
                } else if (SubscriptionManager.Status == SubscriptionManager.SubscriptionStatuses.DemoInactive) {
                    icon = Properties.Resources.icon_16_ntf;
                }

                this.SetNotifyIconText(t);
                this.SetNotifyIconIcon(icon);
            }
            catch (Exception ex) {
                LogManager.logError(Program.moduleName, "frmMain", "AUI01NotifyIcon", "", ex);
            }
        }

        /// <summary>
        /// Invoke blocks the calling thread until the UI thread has applied the text. NotifyIcon
        /// throws on text longer than its length limit; that lands in the catch and the old text
        /// stays.
        /// </summary>
        internal void SetNotifyIconText(string text) {
            try {
                if (this.InvokeRequired) {
                    this.Invoke((MethodInvoker)(() => {
                        this.notifyIconMain.Text = text;
                    }));
                }
                else {
                    this.notifyIconMain.Text = text;
                }
            }
            catch (Exception ex) {
                LogManager.logError(Program.moduleName, "frmMain", "AUI01NotifyIconText", "", ex);
            }
        }

        /// <summary>
        /// Same marshalling as SetNotifyIconText, so callers on any thread can set the icon.
        /// </summary>
        internal void SetNotifyIconIcon(Icon icon) {
            try {
                if (this.InvokeRequired) {
                    this.Invoke((MethodInvoker)(() => {
                        this.notifyIconMain.Icon = icon;
                    }));
                }
                else {
                    this.notifyIconMain.Icon = icon;
                }
            }
            catch (Exception ex) {
                LogManager.logError(Program.moduleName, "frmMain", "AUI01NotifyHideIcon", "", ex);
            }
        }
        
        /// <summary>
        /// The first parameter of ShowBalloonTip is the display timeout in milliseconds, so uid is
        /// passed through as that timeout.
        /// </summary>
        internal void HandleNotification(int uid, string title, string text, ToolTipIcon icon) {
            try {
                this.notifyIconMain.ShowBalloonTip(uid, title, text, icon);
            }
            catch (Exception ex) {
                LogManager.logError(Program.moduleName, "frmMain", "AUI01NotifyNotification", "", ex);
            }
        }

        /// <summary>
        /// Called before exit so the icon is gone from the tray while the exit work runs.
        /// </summary>
        internal void HideToolbarIcon() {
            try {
                this.notifyIconMain.Visible = false;
            }
            catch (Exception ex) {
                LogManager.logError(Program.moduleName, "frmMain", "AUI01NotifyHideIcon", "", ex);
            }
        }

        internal void ShowToolbarIcon() {
            try {
                this.notifyIconMain.Visible = true;
            }
            catch (Exception ex) {
                LogManager.logError(Program.moduleName, "frmMain", "AUI01NotifyShowIcon", "", ex);
            }
        }

        private void notifyIconMain_MouseDoubleClick(object sender, MouseEventArgs e) {
            this.OpenMainUI(false, true);
        }

        /// <summary>
        /// Runs each time before the menu is shown, so every label and enabled flag reflects the
        /// state at that moment.
        /// </summary>
        private void notifyContextMenuMain_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
            try {
                this.EnableMenuStripItem(this.menuNotifyOpen, this.IsMainUIReadyToDisplay());
                // After this call the Open item ends up enabled whatever IsMainUIReadyToDisplay
                // returned.
                this.EnableMenuStripItem(this.menuNotifyOpen, true);

                // Enable and Disable are kept mutually exclusive, and the parent item's label
                // shows the current state in brackets.
                if (!ProtectionManagerClient.ProtectionPaused) {
                    this.menuNotifyProtection.Text = Properties.Resources.SystemTray_Menu_Protection + " (" +
                        Properties.Resources.SystemTray_Menu_Protection_Active + ")";
                    this.EnableMenuStripItem(this.menuNotifyProtectionEnable, false);
                    this.EnableMenuStripItem(this.menuNotifyProtectionDisable, true);
                }
                else {
                    this.menuNotifyProtection.Text = Properties.Resources.SystemTray_Menu_Protection + " (" +
                        Properties.Resources.SystemTray_Menu_Protection_Disabled + ")";
                    this.EnableMenuStripItem(this.menuNotifyProtectionEnable, true);
                    this.EnableMenuStripItem(this.menuNotifyProtectionDisable, false);
                }

                // Only a fully Active subscription disables Activate/Buy; both demo statuses leave
                // it enabled.
                if (SubscriptionManager.Status == SubscriptionManager.SubscriptionStatuses.Active) {
                    this.EnableMenuStripItem(this.menuNotifyActivateBuy, false);
                }
                else {
                    this.EnableMenuStripItem(this.menuNotifyActivateBuy, true);
                }

                // The Scan item keeps its handler in both cases; only its label changes when
                // protection is paused or in demo mode.
                if (ProtectionManagerClient.ProtectionPaused || SubscriptionManager.IsInDemoMode) {
                    this.menuNotifyScan.Text = Properties.Resources.SystemTray_Menu_Scan_Protection_Disabled;
                }
                else {
                    this.menuNotifyScan.Text = Properties.Resources.SystemTray_Menu_Scan;
                }

                if (Manager.DebugMode) {
                    this.EnableMenuStripItem(this.menuNotifyDEBUG, true);
                }
                else {
                    this.EnableMenuStripItem(this.menuNotifyDEBUG, false);
                }
            }
            catch {
            }
        }

        private void menuNotifyOpen_Click(object sender, EventArgs e) {
            this.OpenMainUI(false, true);
        }

        /// <summary>
        /// Button2 makes No the default, so pressing Enter doesn't close the app. On Yes the icon
        /// is hidden first, then ExitApplicationWorker runs on the thread pool and this handler
        /// returns at once.
        /// </summary>
        private void menuNotifyExit_Click(object sender, EventArgs e) {
            try {
                if (MessageBox.Show(Properties.Resources.Mbox_CloseApp_Text, Properties.Resources.Mbox_CloseApp_Title,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) ==
                    DialogResult.Yes) {
                    this.HideToolbarIcon();
                    ThreadPool.QueueUserWorkItem(ExitApplicationWorker);
                }
            }
            catch (Exception ex) {
                LogManager.logError(Program.moduleName, "frmMain", "AUI01NotifyExit", "", ex);
            }
        }

        /// <summary>
        /// These three handlers use the OpenMainUI overload that takes a feature to open directly.
        /// </summary>
        private void menuNotifyActivateBuy_Click(object sender, EventArgs e) {
            OpenMainUI(Features.Subscription_Buy, null);
        }

        private void menuNotifySubscription_Click(object sender, EventArgs e) {
            OpenMainUI(Features.Subscription, null);
        }

        private void menuNotifyScan_Click(object sender, EventArgs e) {
            OpenMainUI(Features.Scan, null);
        }

        /// <summary>
        /// The loop body runs at least once. It calls EnableProtection(true), waits 3 seconds, and
        /// repeats for as long as ProtectionPaused still reads true. It runs on a pool thread so
        /// the sleeps never block the UI.
        /// </summary>
        private void menuNotifyProtectionEnable_Click(object sender, EventArgs e) {
            try {
                ThreadPool.QueueUserWorkItem(delegate {
                    do {
                        ProtectionManagerClient.EnableProtection(true);
                        Thread.Sleep(3000);
                    } while (ProtectionManagerClient.ProtectionPaused);
                });
            }
            catch (Exception ex) {
                LogManager.logError(Program.moduleName, "frmMain", "AUI01NotifyIconClick", "", ex);
            }
        }

        private void menuNotifyProtectionDisable_Click(object sender, EventArgs e) {
            try {
                // A single call with no retry, unlike the enable path.
                ThreadPool.QueueUserWorkItem(delegate { ProtectionManagerClient.EnableProtection(false); });
            }
            catch (Exception ex) {
                LogManager.logError(Program.moduleName, "frmMain", "AUI01NotifyIconClick", "", ex);
            }
        }

        private void menuNotifyDEBUG_Click(object sender, EventArgs e) {
            this.ShowDebugInfo();
        }

        /// <summary>
        /// Builds the build number, the year of ValidUntil, the running time from ExecutionTime and
        /// a warning into one modal message box.
        /// </summary>
        internal void ShowDebugInfo() {
            try {
                StringBuilder stringBuilder = new StringBuilder("");

                stringBuilder.Append("Build number: " + Manager.VersionInfo.BuildNumber.ToString() + "\n");
                stringBuilder.Append("Build exp year: " + Manager.VersionInfo.ValidUntil.Year.ToString() + "\n");
                stringBuilder.Append("\n");
                stringBuilder.Append("Running time: " + ExecutionTime() + "\n\n");
                // char.ConvertFromUtf32(10) yields the same "\n" line break used on the other
                // lines.
                stringBuilder.Append("WARNING: This is PRE-RELEASE software." + char.ConvertFromUtf32(10) +
                    "It can have bugs and glitches!\n\n");

                MessageBox.Show(stringBuilder.ToString(), Program.PRODUCT_NAME, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }
            catch (Exception ex) {
                LogManager.logError(Program.moduleName, "frmMain", "AUI01NotifyDebugInfo", "", ex);
            }
        }

        /// <summary>
        /// Opens the main UI with a different first argument than the double-click and Open
        /// handlers use.
        /// </summary>
        private void notifyIconMain_BalloonTipClicked(object sender, EventArgs e) {
            OpenMainUI(true, true);
        }
    }
}
