/*
 * Shows a progress panel over the feature area, displays modal dialogs over an overlay, and
 * handles navigation clicks and a few paint events for the main window. Any call that may arrive
 * from a worker thread is marshalled onto the UI thread with Invoke before it touches a control.
 * UpdateStatus creates and shows the progress panel, UpdateStatusSimple then moves its counter,
 * and FeatureShutdown disposes it. The two modal paths take an overlay screenshot, show the dialog
 * owned by this form, and remove the overlay only if they put it up. Errors are logged, and the
 * dialog paths return DialogResult.Abort when they fail.
 */
using AlraVia.BaseControls;
using AlraVia.Features;
using AlraVia.GUI;
using Reason.rsEngine;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace AlraVia
{
    internal partial class frmMain : frmBase
    {
        /// <summary>
        /// Call this before UpdateStatusSimple: it is the only method here that creates
        /// panelQuarantining, and UpdateStatusSimple uses the panel without a null check, so on a
        /// null panel that call only logs an error.
        /// </summary>
        internal void UpdateStatus(string detailsText, int totalItems)
        {
            try
            {
                if (InvokeRequired)
                {

                        // Invoke blocks the calling thread until the UI thread has run the update,
                        // so the panel is already showing when UpdateStatus returns.
                        MethodInvoker mi = new MethodInvoker(() => UpdateStatusCommon(detailsText, totalItems));
                        Invoke(mi);

                }
                else
                {
                    UpdateStatusCommon(detailsText, totalItems);
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(Program.moduleName, GetType().Name, "", "", ex);
            }
        }

        #region UpdateStatusCommon

        private void UpdateStatusCommon(string detailsText, int totalItems)
        {
            try
            {
                // The panel is created again after DetachAndDestroyControls has disposed it and
                // set the field to null.
                if (panelQuarantining == null || panelQuarantining.IsDisposed)
                {
                    panelQuarantining = new ctlFeature_Quarantining();
                    panelQuarantining.Visible = false;
                    panelFeature.Controls.Remove(panelQuarantining);
                    // The panel goes into the form's own Controls, not panelFeature, so it floats
                    // over the feature area instead of being laid out inside it.
                    Controls.Add(panelQuarantining);
                }

                panelQuarantining.DetailsText = detailsText;
                panelQuarantining.MaxValue = totalItems;
                // The counter restarts at 1, not 0, each time the status is reset.
                panelQuarantining.CurrentValue = 1;
                // The panel copies panelFeature's bounds and is anchored on all four sides, so it
                // keeps covering the feature area as the form resizes.
                panelQuarantining.Location = new Point(panelFeature.Left, panelFeature.Top);
                panelQuarantining.Size = panelFeature.Size;
                panelQuarantining.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
                panelQuarantining.Visible = true;
                // BringToFront puts the panel above panelFeature in the form's z-order so it hides
                // the feature underneath.
                panelQuarantining.BringToFront();
            }
            catch (Exception ex)
            {                
                LogManager.logError(Program.moduleName, GetType().Name, "", "", ex);
            }
        }
        #endregion

        /// <summary>
        /// Returns without doing anything when there is no live panel. It checks InvokeRequired on
        /// the panel rather than on the form before tearing the panel down.
        /// </summary>
        internal void FeatureShutdown()
        {
            try
            {
                if (panelQuarantining == null)
                {
	                return;
                }
                if (panelQuarantining.IsDisposed)
                {
                    return;
                }
                if (panelQuarantining.InvokeRequired)
                {
                    panelQuarantining.Invoke(new MethodInvoker(DetachAndDestroyControls));
                }
                else
                {
                    DetachAndDestroyControls();
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(Program.moduleName, GetType().Name, "", "", ex);
            }
        }


        #region DetachAndDestroyControls
        /// <summary>
        /// Dispose also takes the control out of whichever Controls collection holds it. Setting
        /// the field to null is what makes the next UpdateStatus create a fresh panel.
        /// </summary>
        private void DetachAndDestroyControls()
        {
            try
            {
                panelQuarantining.Visible = false;
                if (panelFeature.Controls.Contains(panelQuarantining))
                {
                    panelFeature.Controls.Remove(panelQuarantining);
                }
                panelQuarantining.Dispose();
                panelQuarantining = null;
            }
            catch (Exception ex)
            {
                LogManager.logError(Program.moduleName, GetType().Name, "", "", ex);
            }
        }
        #endregion

        #region UpdateStatusSimple

        /// <summary>
        /// The current count is clamped to the total. For example, total 10 and current 12 sets
        /// CurrentValue to 10. When called off the UI thread, the method calls itself through
        /// Invoke with the already clamped values and then runs the else branch.
        /// </summary>
        internal void UpdateStatusSimple(string detailsText, int totalItems, int currentItems)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                if (currentItems > totalItems)
                {
                    currentItems = totalItems;
                }
                if (panelQuarantining.InvokeRequired)
                {
                    panelQuarantining.Invoke(new MethodInvoker(() => UpdateStatusSimple(detailsText, totalItems, currentItems)));
                }
                else
                {
                    panelQuarantining.DetailsText = detailsText;
                    panelQuarantining.MaxValue = totalItems;
                    panelQuarantining.CurrentValue = currentItems;
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(Program.moduleName, GetType().Name, "", "", ex);
            }
        }
        #endregion

        #region ShowMessageBox
        /// <summary>
        /// Abort is the result when the form is already disposed or the call throws. A width of 0
        /// is passed to frmMessageBox unchanged.
        /// </summary>
        internal DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool blackedOut, int width = 0)
        {
            DialogResult check = DialogResult.Abort;
            try
            {
                if (IsDisposed)
                {
                    check = DialogResult.Abort;
                }
                else if (InvokeRequired)
                {
                    // Invoke returns object, so the result is cast back. The argument array must
                    // follow DialogShowCommon's parameter order.
                    check = (DialogResult)Invoke(new DelegateShowMessageBox(DialogShowCommon), new object[] { text, caption, buttons, defaultButton, icon, blackedOut, width });
                }
                else
                {
                    check = DialogShowCommon(text, caption, buttons, defaultButton, icon, blackedOut, width);
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(Program.moduleName, GetType().Name, "", "", ex);
                check = DialogResult.Abort;
            }
            return check;
        }

        private DialogResult DialogShowCommon(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool blackedOut, int width)
        {
            try
            {
                DialogResult ret = DialogResult.Abort;
                // removeOverlay records whether this call took the screenshot. If an overlay is
                // already up, for example from an outer dialog, it is left for that caller to
                // remove.
                bool removeOverlay = false;
                if (!panelOverlay.Visible)
                {
                    TakeOverlayScreenshot();
                    removeOverlay = true;
                }
                // A hidden main window is shown first with ShowForm, because the dialog is owned
                // by this form.
                if (!Visible)
                {
                    ShowForm(false, false);
                }

                using (frmMessageBox fm = new frmMessageBox(text, caption, buttons, defaultButton, icon, blackedOut, width))
                {
                    // If the window is still hidden or minimized, TopMost keeps the message box
                    // from opening behind other windows.
                    if (!Visible || WindowState == FormWindowState.Minimized)
                    {
                        fm.TopMost = true;
                    }
                    // ShowDialog blocks until the box closes. The using block then disposes the
                    // frmMessageBox.
                    ret = fm.ShowDialog(this);
                }

                if (removeOverlay)
                {
                    RemoveOverlayScreenshot();
                }
                return ret;
            }
            catch (Exception ex)
            {
                LogManager.logError(Program.moduleName, GetType().Name, "", "", ex);
                return DialogResult.Abort;
            }
        }
        #endregion

        #region DialogShowForm
        /// <summary>
        /// Unlike the message box path, the caller creates the form f and it is not disposed here.
        /// </summary>
        internal DialogResult DialogShowForm(Form f, bool bringToFront)
        {
            DialogResult check = DialogResult.Abort;
            try
            {
                if (IsDisposed)
                {
                    check = DialogResult.Abort;
                }
                else if (InvokeRequired)
                {
                    check = (DialogResult)Invoke(new DelegateShowDialog(DialogShowFormCommon), new object[] { f, bringToFront });
                }
                else
                {
                    check = DialogShowFormCommon(f, bringToFront);
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(Program.moduleName, GetType().Name, "", "", ex);
                check = DialogResult.Abort;
            }
            return check;
        }

        private DialogResult DialogShowFormCommon(Form f, bool bringToFront)
        {
            try
            {
                DialogResult ret = DialogResult.Abort;
                bool removeOverlay = false;
                // When bringToFront is true, a new overlay screenshot is taken even if one is
                // already visible, and this call then removes it.
                if (!panelOverlay.Visible || bringToFront)
                {
                    TakeOverlayScreenshot();
                    removeOverlay = true;
                }
                if (!Visible)
                {
                    ShowForm(false, false);
                }
                if (!Visible || WindowState == FormWindowState.Minimized)
                {
                    f.TopMost = true;
                }
                // CenterParent centres f on this form, the owner passed to ShowDialog.
                f.StartPosition = FormStartPosition.CenterParent;
                ret = f.ShowDialog(this);

                if (removeOverlay)
                {
                    RemoveOverlayScreenshot();
                }
                return ret;
            }
            catch (Exception ex)
            {
                LogManager.logError(Program.moduleName, GetType().Name, "", "", ex);
                return DialogResult.Abort;
            }
        }
        #endregion

      

        #region Menu

        /// <summary>
        /// Each navigation handler opens its feature with null and false as the last two arguments.
        /// </summary>
        private void navHome_Click(object sender, EventArgs e)
        {
            OpenFeature(Features.Home, null, false);
        }

        private void navScan_Click(object sender, EventArgs e)
        {
            OpenFeature(Features.Scan, null, false);
        }

        private void navBrowsers_Click(object sender, EventArgs e)
        {
            OpenFeature(Features.Browsers, null, false);
        }

        private void navSettings_Click(object sender, EventArgs e)
        {
            OpenFeature(Features.Settings, null, false);
        }

       

        private void navStats_Click(object sender, EventArgs e)
        {
            OpenFeature(Features.Stats, null, false);
        }
        #endregion

        #region Paint

        /// <summary>
        /// Draws a one pixel separator along the top edge of panelTop. Any paint exception is
        /// swallowed so drawing cannot throw out of the handler.
        /// </summary>
        private void panelTop_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                using (Pen p1 = new Pen(ColorTable.ColorWindowFrameHeaderDefaultSeparator, 1))
                {
                    e.Graphics.DrawLine(p1, 0, 0, panelTop.Width, 0);
                }
            }
            catch { }
        }

        /// <summary>
        /// Draws a vertical separator at the left edge of panelFeature, using the form's Height as
        /// the line length.
        /// </summary>
        private void panelFeature_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                using (Pen p1 = new Pen(ColorTable.ColorWindowFrameHeaderDefaultSeparator, 1))
                {
                    e.Graphics.DrawLine(p1, 0, 0, 0, Height);
                }
            }
            catch { }
        }


        #endregion Paint

        #region Feature headings

        /// <summary>
        /// The heading image fills (10,5) with size 60x14, and the text starts at x=70, just to the
        /// right of it. Anti-aliasing is set before DrawString so it applies to the header text.
        /// </summary>
        private void OnPaint_HeaderContent(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                e.Graphics.DrawImage(Properties.Resources.heading, new Rectangle(10, 5, 60, 14));
                e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                using (SolidBrush sB = new SolidBrush(ColorTable.ColorWindowFrameHeaderForeColorNav))
                {
                    e.Graphics.DrawString(this.HeaderDetailsText, this.Font, sB, 70, 2);
                }
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// The two link handlers open the buy and activate subscription features with null as the
        /// second argument.
        /// </summary>
        private void lnkBuy_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenSubscriptionFeature(Features.Subscription_Buy, null);
        }

        private void lnk_activate_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenSubscriptionFeature(Features.Subscription_Activate, null);
        }
    }
}
