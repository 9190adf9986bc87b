using System;
using System.Drawing;
using System.Windows.Forms;
using AlraVia.BaseControls;
using AlraVia.GUI;

namespace AlraVia
{
    /// <summary>
    /// The program's own message box: the caption in the header, an icon, the text (HTML) and one
    /// button per result that the MessageBoxButtons value names. With risk the first button takes
    /// the risk colours; a width above 0 is the text's width, and the box grows to it.
    /// </summary>
    internal class frmMessageBox : frmBase
    {
        private readonly Label lblCaption;
        private readonly AlraVia.GUI.HtmlRenderer.HtmlLabel lblText;
        private readonly PictureBox pictIcon;
        private readonly FlowLayoutPanel panelButtons;

        /// <summary>The box as the scan screen calls it, as a static.</summary>
        internal static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool risk, int width = 0)
        {
            return Program.Pop(owner, text, caption, buttons, defaultButton, icon, risk, width);
        }

        internal frmMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool risk, int width = 0)
        {
            if (width <= 0)
                width = 345;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(width + 75, 170);
            this.Text = caption;

            this.lblCaption = new Label { Text = caption, AutoSize = false, Location = new Point(12, 8), Size = new Size(360, 18), ForeColor = ColorTable.ColorFaceOnWhiteDefault };
            this.lblCaption.Font = new Font(this.Font, FontStyle.Bold);
            this.lblCaption.MouseDown += delegate { StartDrag(); };

            this.pictIcon = new PictureBox { Location = new Point(16, 44), Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.StretchImage };
            Icon systemIcon = GetSystemIcon(icon);
            if (systemIcon != null)
                this.pictIcon.Image = systemIcon.ToBitmap();
            else
                this.pictIcon.Visible = false;

            this.lblText = new AlraVia.GUI.HtmlRenderer.HtmlLabel { Location = new Point(60, 40), Size = new Size(width, 80), ForeColor = ColorTable.ColorFaceOnWhiteMedium, Text = text };

            this.panelButtons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 46, Padding = new Padding(8) };

            DialogResult[] results = GetResults(buttons);
            GUI.BaseControls.Button[] created = new GUI.BaseControls.Button[results.Length];
            // RightToLeft flow: the last result is added first so the buttons read left to right.
            for (int i = results.Length - 1; i >= 0; i--)
            {
                GUI.BaseControls.Button button = new GUI.BaseControls.Button { Text = results[i].ToString(), DialogResult = results[i], Size = new Size(90, 28) };
                if (i > 0)
                    button.setButtonCancel();
                else if (risk)
                    button.setButtonOKRisk();
                created[i] = button;
                this.panelButtons.Controls.Add(button);
            }

            int defaultIndex = defaultButton == MessageBoxDefaultButton.Button3 ? 2 : defaultButton == MessageBoxDefaultButton.Button2 ? 1 : 0;
            if (defaultIndex >= created.Length)
                defaultIndex = 0;
            this.AcceptButton = created[defaultIndex];
            this.CancelButton = created[created.Length - 1];

            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.pictIcon);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.panelButtons);
            this.ActiveControl = created[defaultIndex];
        }

        internal static DialogResult[] GetResults(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                default: return new[] { DialogResult.OK };
            }
        }

        private static Icon GetSystemIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Hand: return SystemIcons.Error;
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Exclamation: return SystemIcons.Warning;
                case MessageBoxIcon.Asterisk: return SystemIcons.Information;
                default: return null;
            }
        }

        /// <summary>
        /// Shows form modally over the main window. With dimOwner the main window is dimmed behind
        /// it; otherwise it is a plain modal dialog of that window. The caller keeps the form.
        /// </summary>
        internal static DialogResult ShowEx(frmMain owner, object form, bool dimOwner)
        {
            if (dimOwner)
                return owner.DialogShowForm((Form)form, false);
            return ((Form)form).ShowDialog(owner);
        }
    }
}
