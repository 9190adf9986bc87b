using System;
using System.Drawing;
using System.Windows.Forms;
using AlraVia.GUI;
using AlraVia.Managers;
using Reason.rsEngine;

namespace AlraVia.Features
{
    /// <summary>
    /// Home, the first screen: it opens on the licence line (UpdateSidebarElements). The handlers
    /// its designer wires are here in their plainest form: the separators, the round SCAN button
    /// and the links, which open the features they name.
    /// </summary>
    internal partial class ctlFeature_Home : UserControl
    {
        internal ctlFeature_Home()
        {
            InitializeComponent();
        }

        private void ctlFeature_Home_Load(object sender, EventArgs e)
        {
            UpdateSidebarElements();
            loaded = true;
        }

        public override void Refresh()
        {
            if (loaded)
                UpdateSidebarElements();
            base.Refresh();
        }

        private void lnkLicense_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmMain.LoadFeature(frmMain.Features.Subscription_Buy, null);
        }

        private void lnkScanning_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmMain.LoadFeature(frmMain.Features.Scan, null);
        }

        private void lnkProtection_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmMain.LoadFeature(frmMain.Features.Settings_Protection, null);
        }

        private void lnkAlert1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            panelAlert1.Visible = false;
        }

        private void cmdUnhandledDetections_Click(object sender, EventArgs e)
        {
            frmMain.LoadFeature(frmMain.Features.ScanResults_Unhandled, null);
        }

        private void ScanButton_Clicked(object sender, EventArgs e)
        {
            frmMain.LoadFeature(frmMain.Features.Scan, ScanManager.ScanTypes.QuickScan);
        }

        private void ScanButton_MouseEnter(object sender, EventArgs e) { scanbuttonhovered = true; ScanButton.Refresh(); }
        private void ScanButton_MouseLeave(object sender, EventArgs e) { scanbuttonhovered = false; ScanButton.Refresh(); }
        private void ScanButton_MouseDown(object sender, MouseEventArgs e) { scanbuttondown = true; ScanButton.Refresh(); }
        private void ScanButton_MouseUp(object sender, MouseEventArgs e) { scanbuttondown = false; ScanButton.Refresh(); }

        private void ScanButton_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using (SolidBrush back = new SolidBrush(scanbuttondown ? ColorTable.ColorButtonOKBackPressedDefault : scanbuttonhovered ? ColorTable.ColorButtonOKBackHotDefault : ColorTable.ColorButtonOKBackDefault))
                e.Graphics.FillEllipse(back, new Rectangle(13, 10, 124, 124));
            TextRenderer.DrawText(e.Graphics, LanguageManager.GetString("Home_ScanButton", "SCAN"), new Font(Font.FontFamily, 24f, FontStyle.Bold, GraphicsUnit.Pixel),
                new Rectangle(13, 10, 124, 124), ColorTable.ColorButtonOKFaceDefault, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        private void panelFooter_Paint(object sender, PaintEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(ColorTable.ColorFooterBackDefault))
                e.Graphics.FillRectangle(brush, new Rectangle(0, 77, panelFooter.Width, 90));
        }

        private void panelLicense_Paint(object sender, PaintEventArgs e) { DrawBottomLine(e, panelLicense); }
        private void panelScanProgress_Paint(object sender, PaintEventArgs e) { DrawBottomLine(e, panelScanProgress); }
        private void panelProtection_Paint(object sender, PaintEventArgs e) { DrawBottomLine(e, panelProtection); }
        private void panelAlert1_Paint(object sender, PaintEventArgs e) { DrawBottomLine(e, panelAlert1); }

        private static void DrawBottomLine(PaintEventArgs e, Control panel)
        {
            using (Pen pen = new Pen(ColorTable.ColorSeparatorLightDefault, 1f))
                e.Graphics.DrawLine(pen, 0, panel.Height - 1, panel.Width, panel.Height - 1);
        }

        /// <summary>The scan's progress bar, filled to the running scan's percent.</summary>
        private void pictScanning_Paint(object sender, PaintEventArgs e)
        {
            int percent = Program.ScanProgress;
            if (percent <= 0 || percent > 100)
                return;
            using (SolidBrush brush = new SolidBrush(ColorTable.ColorAccentDefault))
                e.Graphics.FillRectangle(brush, new Rectangle(0, 0, pictScanning.Width * percent / 100, pictScanning.Height));
        }
    }
}
