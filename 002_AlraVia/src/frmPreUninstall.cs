/*
 * Shows a suggested pre-uninstall action and reports which choice the user made. The constructor
 * stores the action twice: InitialPreUninstallAction keeps the suggestion for the event logs, and
 * PreUninstallAction holds the result that the caller reads through getUserSelectedAction once the
 * form has closed. The OK button keeps the suggested action and returns OK. The Uninstall button
 * and the window's close button switch the action to Uninstall and return Cancel. Images in the
 * HTML message are served from the embedded resources.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

using AlraVia.Managers;
using AlraVia.BaseControls;

namespace AlraVia
{
    internal partial class frmPreUninstall : frmBase
    {
        /// <summary>Offers the suggested action (a scan before or after removal) or the plain uninstall.</summary>
        internal frmPreUninstall(ConfigurationManager.PreUninstallActions action)
        {
            InitializeComponent();
            InitialPreUninstallAction = action;
            PreUninstallAction = action;
        }

        internal ConfigurationManager.PreUninstallActions getUserSelectedAction()
        {
            // Meaningful only after a button or the close handler has run; before that it still
            // holds the suggestion.
            return PreUninstallAction;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Hiding and pumping messages first makes the window vanish before the event log
                // is sent.
                Hide();
                Application.DoEvents();
                // The third field depends on whether the kept action is PreScan. The fourth field
                // always records the initial suggestion, whatever was chosen.
                EventLogManager.sendEventLog(new EventLogManager.EventLog(rsLicence.Temp_971, "", PreUninstallAction == Managers.ConfigurationManager.PreUninstallActions.PreScan ? rsLicence.Temp_13 : rsLicence.Temp_8, InitialPreUninstallAction.ToString(), 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion), false);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch(Exception ex)
            {
                // If the event log throws, DialogResult and Close are skipped, leaving the form
                // hidden but not closed.
                LogManager.logError(rsLicence.Temp_92, rsLicence.Temp_3, rsLicence.Temp_31, rsLicence.Temp_132, ex);
            }
        }

        private void cmdUninstall_Click(object sender, EventArgs e)
        {
            try
            {
                Hide();
                Application.DoEvents();
                EventLogManager.sendEventLog(new EventLogManager.EventLog(rsLicence.Temp_971, "", rsLicence.Temp_7, InitialPreUninstallAction.ToString(), 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion), false);
                PreUninstallAction = Managers.ConfigurationManager.PreUninstallActions.Uninstall;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                LogManager.logError(rsLicence.Temp_92, rsLicence.Temp_3, rsLicence.Temp_30, rsLicence.Temp_132, ex);
            }
        }

        /// <summary>
        /// Closing the window counts as choosing uninstall, like cmdUninstall_Click, but it logs a
        /// different event value.
        /// </summary>
        internal override void btnControlClose_Click(object sender, EventArgs e)
        {
            try
            {
                Hide();
                Application.DoEvents();
                EventLogManager.sendEventLog(new EventLogManager.EventLog(rsLicence.Temp_971, "", rsLicence.Temp_6, InitialPreUninstallAction.ToString(), 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion), false);
                PreUninstallAction = Managers.ConfigurationManager.PreUninstallActions.Uninstall;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch(Exception ex)
            {
                LogManager.logError(rsLicence.Temp_92, rsLicence.Temp_3, rsLicence.Temp_30, rsLicence.Temp_132, ex);
            }
        }

        private void htmlMessage_ImageLoad(object sender, TheArtOfDev.HtmlRenderer.Core.Entities.HtmlImageLoadEventArgs e)
        {
            try
            {
                System.Drawing.Image image = null;
                if (e.Src.StartsWith(rsLicence.Temp_62))
                {
                    // Drops the first nine characters of Src and looks the remaining name up in
                    // the resources.
                    image = (System.Drawing.Image)Properties.Resources.ResourceManager.GetObject(e.Src.Remove(0, 9));
                }

                // A missing image leaves the event unhandled, so the renderer falls back to its
                // default loading.
                if (image != null)
                {
                    e.Handled = true;
                    e.Callback(image);
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(rsLicence.Temp_92, rsLicence.Temp_3, rsLicence.Temp_75, rsLicence.Temp_132, ex);
            }
        }

        private void Header_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Acts only when IsDraggable is set, and releases mouse capture before sending the
                // message to the form's own handle. Failures are swallowed.
                if (IsDraggable)
                {
                    NativeMethods.ReleaseCapture();
                    NativeMethods.SendMessage(Handle, 161u, (IntPtr)2, IntPtr.Zero);
                }
            }
            catch { }
        }
    }

}
