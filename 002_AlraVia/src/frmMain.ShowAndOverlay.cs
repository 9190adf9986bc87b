/*
 * Manages the main window's visible state: localizing navigation, header-link and tray-menu text,
 * showing and centering the window, turning a user close into a hide, dragging the form, and
 * covering the client area with a darkened snapshot. A user close goes through FormClosing, which
 * cancels it, calls QuitForm to drop the taskbar button and trim memory, then hides. ShowForm
 * brings the taskbar button and window back. TakeOverlayScreenshot sets the Image on panelOverlay,
 * and a later RemoveOverlayScreenshot hides the panel and disposes that Image. Both overlay
 * methods retry through Invoke when they fail while called from a thread other than the panel's.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using AlraVia.BaseControls;
using AlraVia.Managers;

namespace AlraVia
{
    internal partial class frmMain : frmBase
	{
        #region Custom Methods

        /// <summary>
        /// Each text comes from LanguageManager by key, with the English text given as the
        /// fallback; navigation and header-link captions are upper-cased, while tray-menu items
        /// keep their case. An exception stops the remaining assignments and is only logged, so a
        /// failure partway leaves earlier controls translated and later ones unchanged.
        /// </summary>
        private void ApplyTranslations()
        {
            try
            {
                TopNavHome.DisplayName = LanguageManager.GetString("frmMainTopNavHome", "Home").ToUpper();
                // Invalidate queues a repaint so the new DisplayName gets drawn.
                TopNavHome.Invalidate();

                TopNavScan.DisplayName = LanguageManager.GetString("frmMainTopNavScan", "Scan").ToUpper();
                TopNavScan.Invalidate();

                TopNavBrowsers.DisplayName = LanguageManager.GetString("frmMainTopNavBrowsers", "Browsers").ToUpper();
                TopNavBrowsers.Invalidate();

                TopNavSettings.DisplayName = LanguageManager.GetString("frmMainTopNavSettings", "Settings").ToUpper();
                TopNavSettings.Invalidate();

                TopNavStats.DisplayName = LanguageManager.GetString("frmMainTopNavStats", "Stats").ToUpper();
                TopNavStats.Invalidate();

                lnkHeaderBuy.Text = LanguageManager.GetString("frmMainLnkHeaderBuy", "Buy Now >").ToUpper();
                toolTip.SetToolTip(lnkHeaderBuy, LanguageManager.GetString("frmMainLnkHeaderBuyToolTip", "Buy a subscription"));

                lnkHeaderActivate.Text = LanguageManager.GetString("frmMainLnkHeaderActivate", "Activate Now").ToUpper();
                toolTip.SetToolTip(lnkHeaderActivate, LanguageManager.GetString("frmMainLnkHeaderActivateToolTip", "Activate your subscription"));

                menuNotifyOpen.Text = LanguageManager.GetString("frmMainMenuNotifyOpen", "Open AlraVia");
                menuNotifyProtection.Text = LanguageManager.GetString("frmMainMenuNotifyProtection", "Protection");
                menuNotifyProtectionEnable.Text = LanguageManager.GetString("frmMainMenuNotifyProtectionEnable", "Enable Live Protection");
                menuNotifyProtectionDisable.Text = LanguageManager.GetString("frmMainMenuNotifyProtectionDisable", "Disable Live Protection");
                menuNotifyScan.Text = LanguageManager.GetString("frmMainMenuNotifyScan", "Scan Now");
                menuNotifyAbout.Text = LanguageManager.GetString("frmMainMenuNotifyAbout", "About AlraVia");
                menuNotifySupport.Text = LanguageManager.GetString("frmMainMenuNotifySupport", "AlraVia Support");
                menuNotifyActivateBuy.Text = LanguageManager.GetString("frmMainMenuNotifyActivateBuy", "Activate / Buy Now");
                // The ampersand makes x the menu's access key.
                menuNotifyExit.Text = LanguageManager.GetString("frmMainMenuNotifyExit", "E&xit");

                UpdateNotifyMenuState();

                ShowToolbarIcon();
            }
            catch (Exception exc)
            {
                LogManager.LogException(exc, "frmMain.ApplyTranslations()");
            }
        }

        /// <summary>
        /// Restores the window: the taskbar button comes back, a minimized or maximized window
        /// returns to Normal, and the window is raised and focused before the current view is
        /// refreshed.
        /// </summary>
        internal void ShowForm(bool activateWindow, bool keepLocation)
        {
            try
            {
                ShowInTaskbar = true;

                WindowState = FormWindowState.Normal;

                if (!keepLocation)
                {
                    // Centers on the primary screen's working area, which excludes the taskbar;
                    // for example, a 1920x1040 working area and an 800x600 form give (960-400,
                    // 520-300) = (560, 220).
                    Location = new Point(Screen.PrimaryScreen.WorkingArea.Width / 2 - (Width / 2),
                                         Screen.PrimaryScreen.WorkingArea.Height / 2 - (Height / 2));
                }

                Show();
                Activate();

                BringToFront();
                Focus();

                RefreshCurrentView();

                EventLogManager.addQueuedEventLog(new EventLogManager.EventLog("Application_Shutdown", "General", "Success", LanguageManager.GetString("EventLogSummary__Application_Shutdown", "Application shutdown"), 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion));
            }
            catch (Exception exc)
            {
                LogManager.LogException(exc, "frmMain.ShowForm(...)");
            }
        }

        /// <summary>
        /// Removes the taskbar button. Unless a scan, a software update or a quarantine is in
        /// progress, it then passes the current process handle to EmptyWorkingSet to shrink the
        /// memory the process holds.
        /// </summary>
        internal void QuitForm()
        {
            try
            {
                ShowInTaskbar = false;

                if (ScanManager.IsScanRunning || Program.SoftwareUpdating || ScanManager.IsQuarantineRunning)
                    return;

                NativeMethods.EmptyWorkingSet(System.Diagnostics.Process.GetCurrentProcess().Handle);
            }
            catch (Exception exc)
            {
                LogManager.LogException(exc, "frmMain.QuitForm()");
            }
        }

        /// <summary>
        /// Only a user close, such as the title-bar button or Alt+F4, is cancelled and turned into
        /// a hide; other reasons, such as Application.Exit or Windows shutting down, are let
        /// through.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;

                    // QuitForm first: dropping the taskbar button rebuilds the window's handle,
                    // and under Mono a rebuilt handle is shown again, so Hide must come after.
                    QuitForm();
                    Hide();

                    // The notice shows only while the stored value is 0; writing
                    // TrayCloseNoticeShownValue below marks it as shown for later closes.
                    if (Settings.getSettingInt32(ConfigKeys.TrayCloseNoticeShown) == 0)
                    {
                        // Windows 8 and later get wording about the notification area, older
                        // versions about the system tray; the balloon is passed an empty first
                        // argument, ToolTipIcon.None and 10000 ms.
                        ShowBalloonTooltip("", OSVersion.IsAboveOrEqual(WindowsVersion.Windows8) ?
                                    LanguageManager.GetString("frmMainClosingMsgBoxText_Win8", "AlraVia keeps running in the notification area.") : LanguageManager.GetString("frmMainClosingMsgBoxText_Pre_Win8", "AlraVia keeps running in the system tray."),
                                    ToolTipIcon.None, 10000);

                        Settings.setSetting(ConfigKeys.TrayCloseNoticeShown, ConfigKeys.TrayCloseNoticeShownValue);
                    }
                }

                // This is queued for every close reason, including the cancelled user close above.
                EventLogManager.addQueuedEventLog(new EventLogManager.EventLog("Application_Shutdown", "General", "Success", LanguageManager.GetString("EventLogSummary__Application_Shutdown", "Application shutdown"), 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion));
            }
            catch (Exception exc)
            {
                LogManager.LogException(exc, "frmMain.frmMain_FormClosing(...)");
            }
        }

        private void frmMain_MouseDown(object sender, MouseEventArgs e)
        {
            if (IsDraggable)
                try
                {
                    // Releasing mouse capture and then sending the window a non-client button-down
                    // for the caption makes Windows treat the press as a title-bar drag, so the
                    // form moves with the mouse. Errors are swallowed, so a failed drag just
                    // leaves the window where it is.
                    ReleaseCapture();
                    SendMessage(Handle, 0xA1u, (IntPtr)2, IntPtr.Zero);
                }
                catch
                {
                }
        }

        internal void TakeOverlayScreenshot()
        {
            // An alpha of 120 out of 255 lays roughly 47% black over the snapshot.
            TakeOverlayScreenshot(120);
        }

        /// <summary>
        /// Freezes the current look of the window into panelOverlay and darkens it by
        /// overlayOpacity, which is an alpha from 0 (no tint) to 255 (solid black). Windows 7 and
        /// later copy pixels from the screen, so anything overlapping the window appears in the
        /// image; older versions have the window print itself instead.
        /// </summary>
        internal void TakeOverlayScreenshot(int overlayOpacity)
        {
            try
            {
                panelOverlay.Location = new Point(0, 0);
                panelOverlay.BackColor = Color.Transparent;
                // Sizing the panel to the client area lets the snapshot cover every control
                // beneath it.
                panelOverlay.Size = ClientSize;

                if (OSVersion.IsAboveOrEqual(WindowsVersion.Windows7))
                {
                    using (Bitmap bmp = new Bitmap(panelOverlay.Width, panelOverlay.Height))
                    {
                        var rect = new NativeMethods.RECT();
                        NativeMethods.GetWindowRect(new HandleRef(this, Handle), out rect);
                        // GetWindowRect returns screen coordinates of the whole window, frame
                        // included; for example, Left 100 and Right 900 give a width of 800.
                        var windowBounds = new Rectangle(rect.Left,
                                                         rect.Top,
                                                         rect.Right - rect.Left,
                                                         rect.Bottom - rect.Top);

                        using (var gfx = Graphics.FromImage(bmp))
                        {
                            // Copies the screen area covered by the app's window.
                            gfx.CopyFromScreen(new Point(windowBounds.Left, windowBounds.Top), Point.Empty, windowBounds.Size);

                            // Paints the image with a semitransparent black brush, so that it looks 'disabled'
                            using (Brush brsh = new SolidBrush(Color.FromArgb(overlayOpacity, 0, 0, 0)))
                                gfx.FillRectangle(brsh, ClientRectangle);
                        }

                        // A clone is stored because bmp is disposed when its using block ends; the
                        // clone stays on the panel until RemoveOverlayScreenshot disposes it.
                        panelOverlay.Image = (Image)bmp.Clone();
                    }
                }
                else
                {
                    using (var bmp = new Bitmap(panelOverlay.Width, panelOverlay.Height))
                    {
                        using (var gfx = Graphics.FromImage(bmp))
                        {
                            // Prints the app's window into the image.
                            var hDc = gfx.GetHdc();
                            NativeMethods.PrintWindow(Handle, hDc, 0);
                            // PrintWindow has the window render itself into the device context.
                            // The HDC must be released before gfx draws again, because a Graphics
                            // cannot draw while its HDC is held.
                            gfx.ReleaseHdc(hDc);

                            // Paints the image with a semitransparent black brush, so that it looks 'disabled'
                            using (Brush brsh = new SolidBrush(Color.FromArgb(overlayOpacity, 0, 0, 0)))
                                gfx.FillRectangle(brsh, ClientRectangle);
                        }

                        panelOverlay.Image = (Image)bmp.Clone();
                    }
                }


                // The panel is shown and raised above its siblings only once its image is in
                // place.
                panelOverlay.Visible = true;
                panelOverlay.BringToFront();
            }
            catch (Exception exc)
            {
                // From a non-UI thread, the call is retried through Invoke with the parameterless
                // overload, so the retry uses the default 120 rather than the given opacity. On
                // the UI thread, or once the form is disposed, the overlay is simply hidden.
                if (!IsDisposed && panelOverlay.InvokeRequired)
                    panelOverlay.Invoke((MethodInvoker)delegate
                                                {
                                                    if (panelOverlay != null)
                                                        TakeOverlayScreenshot();
                                                });
                else
                    panelOverlay.Visible = false;

                LogManager.LogException(exc, "frmMain.TakeOverlayScreenshot(...)");
            }
        }

        /// <summary>
        /// Hides the overlay and disposes its image, then sets Image to null so a second call finds
        /// nothing to dispose.
        /// </summary>
        internal void RemoveOverlayScreenshot()
        {
            try
            {
                if (panelOverlay != null)
                {
                    panelOverlay.Visible = false;

                    if (panelOverlay.Image != null)
                    {
                        panelOverlay.Image.Dispose();
                        panelOverlay.Image = null;
                    }
                }
            }
            catch (Exception exc)
            {
                // The recovery matches TakeOverlayScreenshot: retry on the UI thread when called
                // from another thread, otherwise just hide the panel.
                if (!IsDisposed && panelOverlay.InvokeRequired)
                    panelOverlay.Invoke((MethodInvoker)delegate
                                                {
                                                    if (panelOverlay != null)
                                                        RemoveOverlayScreenshot();
                                                });
                else
                    panelOverlay.Visible = false;

                LogManager.LogException(exc, "frmMain.RemoveOverlayScreenshot()");
            }
        }

        /// <summary>
        /// True only while the quarantining panel exists, is not disposed and is visible; any
        /// exception while reading it is logged and reported as false.
        /// </summary>
        internal bool IsQuarantingFeatureActive
        {
            get
            {
                try
                {
                    return panelQuarantining != null && !panelQuarantining.IsDisposed && panelQuarantining.Visible;
                }
                catch (Exception exc)
                {
                    LogManager.LogException(exc, "frmMain.IsQuarantingFeatureActive");
                    return false;
                }
            }
        }

        #endregion
    }
}
