/*
 * Builds five docked panels of labels, links and a scan button, holding layout until all are set.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace AlraVia.Features {
    internal partial class ctlFeature_Home : UserControl {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent() {
            panelAlert1 = new AlraVia.GUI.BaseControls.Panel();
            pictureBox2 = new AlraVia.GUI.BaseControls.PictureBox();
            lnkAlert1 = new AlraVia.GUI.BaseControls.LinkLabel();
            lblAlert1Details = new System.Windows.Forms.Label();
            lblAlert1Header = new System.Windows.Forms.Label();
            panelFooter = new AlraVia.GUI.BaseControls.Panel();
            cmdUnhandledDetections = new AlraVia.GUI.BaseControls.Button();
            lblLastScanFull = new System.Windows.Forms.Label();
            lblLastScanQuick = new System.Windows.Forms.Label();
            ScanButton = new AlraVia.GUI.BaseControls.PictureBox();
            panelProtection = new AlraVia.GUI.BaseControls.Panel();
            lblProtectionHeaderSub = new System.Windows.Forms.Label();
            pictProtecion = new AlraVia.GUI.BaseControls.PictureBox();
            lnkProtection = new AlraVia.GUI.BaseControls.LinkLabel();
            lblProtectionDetails = new System.Windows.Forms.Label();
            lblProtectionHeader = new System.Windows.Forms.Label();
            panelScanProgress = new AlraVia.GUI.BaseControls.Panel();
            lnkScanning = new AlraVia.GUI.BaseControls.LinkLabel();
            flowScanProgress = new AlraVia.GUI.BaseControls.FlowLayoutPanel();
            lblScanningDetails = new System.Windows.Forms.Label();
            panelScanning = new AlraVia.GUI.BaseControls.Panel();
            lblScanProgressPercent = new System.Windows.Forms.Label();
            pictScanning = new AlraVia.GUI.BaseControls.PictureBox();
            lblScanningHeader = new System.Windows.Forms.Label();
            panelLicense = new AlraVia.GUI.BaseControls.Panel();
            lblLicenseDetails = new System.Windows.Forms.Label();
            lnkLicense = new AlraVia.GUI.BaseControls.LinkLabel();
            lblLicenseHeader = new System.Windows.Forms.Label();
            panelAlert1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).BeginInit();
            panelFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(ScanButton)).BeginInit();
            panelProtection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictProtecion)).BeginInit();
            panelScanProgress.SuspendLayout();
            flowScanProgress.SuspendLayout();
            panelScanning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictScanning)).BeginInit();
            panelLicense.SuspendLayout();
            SuspendLayout();
            //
            // panelAlert1
            //
            panelAlert1.Controls.Add(lblAlert1Details);
            panelAlert1.Controls.Add(pictureBox2);
            panelAlert1.Controls.Add(lnkAlert1);
            panelAlert1.Controls.Add(lblAlert1Header);
            panelAlert1.Dock = System.Windows.Forms.DockStyle.Top;
            panelAlert1.Location = new System.Drawing.Point(0, 168);
            panelAlert1.Name = StringDecoder.Instance.Get(20480);
            panelAlert1.Size = new System.Drawing.Size(780, 56);
            panelAlert1.TabIndex = 4;
            panelAlert1.Visible = false;
            panelAlert1.Paint += new PaintEventHandler(panelAlert1_Paint);
            //
            // pictureBox2
            //
            pictureBox2.BackgroundImage = global::AlraVia.Properties.Resources.icon_yellow_alert;
            pictureBox2.Location = new System.Drawing.Point(18, 20);
            pictureBox2.Name = StringDecoder.Instance.Get(20506);
            pictureBox2.Size = new System.Drawing.Size(19, 18);
            pictureBox2.TabIndex = 6;
            pictureBox2.TabStop = false;
            //
            // lnkAlert1
            //
            lnkAlert1.ActiveLinkColor = Color.FromArgb(2, 204, 131);
            lnkAlert1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lnkAlert1.DisabledLinkColor = Color.FromArgb(180, 180, 180);
            lnkAlert1.ForeColor = Color.FromArgb(2, 204, 131);
            lnkAlert1.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            lnkAlert1.LinkColor = Color.FromArgb(2, 204, 131);
            lnkAlert1.Location = new System.Drawing.Point(588, 22);
            lnkAlert1.Name = StringDecoder.Instance.Get(20532);
            lnkAlert1.Size = new System.Drawing.Size(174, 21);
            lnkAlert1.TabIndex = 3;
            lnkAlert1.TabStop = true;
            lnkAlert1.Text = StringDecoder.Instance.Get(6);
            lnkAlert1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            lnkAlert1.VisitedLinkColor = Color.FromArgb(39, 120, 230);
            lnkAlert1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lnkAlert1_LinkClicked);
            //
            // lblAlert1Details
            //
            lblAlert1Details.AutoSize = true;
            lblAlert1Details.ForeColor = Color.FromArgb(2, 204, 131);
            lblAlert1Details.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblAlert1Details.Location = new System.Drawing.Point(214, 22);
            lblAlert1Details.Name = StringDecoder.Instance.Get(20554);
            lblAlert1Details.Size = new System.Drawing.Size(126, 13);
            lblAlert1Details.TabIndex = 2;
            lblAlert1Details.Text = StringDecoder.Instance.Get(20590);
            //
            // lblAlert1Header
            //
            lblAlert1Header.AutoSize = true;
            lblAlert1Header.ForeColor = Color.FromArgb(2, 204, 131);
            lblAlert1Header.Location = new System.Drawing.Point(44, 22);
            lblAlert1Header.Name = StringDecoder.Instance.Get(20644);
            lblAlert1Header.Size = new System.Drawing.Size(82, 13);
            lblAlert1Header.TabIndex = 1;
            lblAlert1Header.Text = StringDecoder.Instance.Get(20678);
            //
            // panelFooter
            //
            panelFooter.Controls.Add(cmdUnhandledDetections);
            panelFooter.Controls.Add(lblLastScanFull);
            panelFooter.Controls.Add(lblLastScanQuick);
            panelFooter.Controls.Add(ScanButton);
            panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            panelFooter.Location = new System.Drawing.Point(0, 293);
            panelFooter.Name = StringDecoder.Instance.Get(12612);
            panelFooter.Size = new System.Drawing.Size(780, 166);
            panelFooter.TabIndex = 3;
            panelFooter.Paint += new PaintEventHandler(panelFooter_Paint);
            //
            // cmdUnhandledDetections
            //
            cmdUnhandledDetections.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            cmdUnhandledDetections.BackColor = Color.White;
            cmdUnhandledDetections.Location = new System.Drawing.Point(588, 104);
            cmdUnhandledDetections.Name = StringDecoder.Instance.Get(20706);
            cmdUnhandledDetections.Size = new System.Drawing.Size(170, 34);
            cmdUnhandledDetections.TabIndex = 4;
            cmdUnhandledDetections.Text = StringDecoder.Instance.Get(20754);
            cmdUnhandledDetections.Visible = false;
            cmdUnhandledDetections.Click += new EventHandler(cmdUnhandledDetections_Click);
            //
            // lblLastScanFull
            //
            lblLastScanFull.AutoSize = true;
            lblLastScanFull.BackColor = Color.Transparent;
            lblLastScanFull.Location = new System.Drawing.Point(15, 123);
            lblLastScanFull.Name = StringDecoder.Instance.Get(20782);
            lblLastScanFull.Size = new System.Drawing.Size(107, 13);
            lblLastScanFull.TabIndex = 3;
            lblLastScanFull.Text = StringDecoder.Instance.Get(15408);
            lblLastScanFull.Visible = false;
            //
            // lblLastScanQuick
            //
            lblLastScanQuick.AutoSize = true;
            lblLastScanQuick.BackColor = Color.Transparent;
            lblLastScanQuick.Location = new System.Drawing.Point(15, 101);
            lblLastScanQuick.Name = StringDecoder.Instance.Get(20816);
            lblLastScanQuick.Size = new System.Drawing.Size(85, 13);
            lblLastScanQuick.TabIndex = 2;
            lblLastScanQuick.Text = StringDecoder.Instance.Get(15026);
            lblLastScanQuick.Visible = false;
            //
            // ScanButton
            //
            ScanButton.Anchor = AnchorStyles.None;
            ScanButton.BackColor = Color.Transparent;
            ScanButton.BackgroundImage = global::AlraVia.Properties.Resources.scanBtn;
            ScanButton.Location = new System.Drawing.Point(314, 1);
            ScanButton.Name = StringDecoder.Instance.Get(20852);
            ScanButton.Size = new System.Drawing.Size(152, 152);
            ScanButton.TabIndex = 0;
            ScanButton.TabStop = false;
            ScanButton.Click += new EventHandler(ScanButton_Clicked);
            ScanButton.Paint += new PaintEventHandler(ScanButton_Paint);
            ScanButton.MouseDown += new MouseEventHandler(ScanButton_MouseDown);
            ScanButton.MouseEnter += new EventHandler(ScanButton_MouseEnter);
            ScanButton.MouseLeave += new EventHandler(ScanButton_MouseLeave);
            ScanButton.MouseUp += new MouseEventHandler(ScanButton_MouseUp);
            //
            // panelProtection
            //
            panelProtection.Controls.Add(lblProtectionHeaderSub);
            panelProtection.Controls.Add(pictProtecion);
            panelProtection.Controls.Add(lnkProtection);
            panelProtection.Controls.Add(lblProtectionDetails);
            panelProtection.Controls.Add(lblProtectionHeader);
            panelProtection.Dock = System.Windows.Forms.DockStyle.Top;
            panelProtection.Location = new System.Drawing.Point(0, 112);
            panelProtection.Name = StringDecoder.Instance.Get(20876);
            panelProtection.Size = new System.Drawing.Size(780, 56);
            panelProtection.TabIndex = 2;
            panelProtection.Paint += new PaintEventHandler(panelProtection_Paint);
            //
            // lblProtectionHeaderSub
            //
            lblProtectionHeaderSub.AutoSize = true;
            lblProtectionHeaderSub.Location = new System.Drawing.Point(44, 29);
            lblProtectionHeaderSub.Name = StringDecoder.Instance.Get(20910);
            lblProtectionHeaderSub.Size = new System.Drawing.Size(82, 13);
            lblProtectionHeaderSub.TabIndex = 6;
            lblProtectionHeaderSub.Text = StringDecoder.Instance.Get(20958);
            //
            // pictProtecion
            //
            pictProtecion.BackgroundImage = global::AlraVia.Properties.Resources.icon_lg_2;
            pictProtecion.Location = new System.Drawing.Point(18, 17);
            pictProtecion.Name = StringDecoder.Instance.Get(20994);
            pictProtecion.Size = new System.Drawing.Size(21, 23);
            pictProtecion.TabIndex = 5;
            pictProtecion.TabStop = false;
            //
            // lnkProtection
            //
            lnkProtection.ActiveLinkColor = Color.FromArgb(39, 120, 230);
            lnkProtection.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lnkProtection.DisabledLinkColor = Color.FromArgb(180, 180, 180);
            lnkProtection.ForeColor = Color.FromArgb(39, 120, 230);
            lnkProtection.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            lnkProtection.LinkColor = Color.FromArgb(39, 120, 230);
            lnkProtection.Location = new System.Drawing.Point(616, 22);
            lnkProtection.Name = StringDecoder.Instance.Get(21024);
            lnkProtection.Size = new System.Drawing.Size(146, 21);
            lnkProtection.TabIndex = 4;
            lnkProtection.TabStop = true;
            lnkProtection.Text = StringDecoder.Instance.Get(14416);
            lnkProtection.TextAlign = System.Drawing.ContentAlignment.TopRight;
            lnkProtection.VisitedLinkColor = Color.FromArgb(39, 120, 230);
            lnkProtection.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lnkProtection_LinkClicked);
            //
            // lblProtectionDetails
            //
            lblProtectionDetails.AutoSize = true;
            lblProtectionDetails.ForeColor = Color.Gray;
            lblProtectionDetails.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblProtectionDetails.Location = new System.Drawing.Point(214, 22);
            lblProtectionDetails.Name = StringDecoder.Instance.Get(21054);
            lblProtectionDetails.Size = new System.Drawing.Size(126, 13);
            lblProtectionDetails.TabIndex = 3;
            lblProtectionDetails.Text = StringDecoder.Instance.Get(14296);
            //
            // lblProtectionHeader
            //
            lblProtectionHeader.AutoSize = true;
            lblProtectionHeader.Location = new System.Drawing.Point(44, 14);
            lblProtectionHeader.Name = StringDecoder.Instance.Get(21098);
            lblProtectionHeader.Size = new System.Drawing.Size(137, 13);
            lblProtectionHeader.TabIndex = 2;
            lblProtectionHeader.Text = StringDecoder.Instance.Get(14136);
            //
            // panelScanProgress
            //
            panelScanProgress.Controls.Add(lnkScanning);
            panelScanProgress.Controls.Add(flowScanProgress);
            panelScanProgress.Controls.Add(lblScanningHeader);
            panelScanProgress.Dock = System.Windows.Forms.DockStyle.Top;
            panelScanProgress.Location = new System.Drawing.Point(0, 56);
            panelScanProgress.Name = StringDecoder.Instance.Get(21140);
            panelScanProgress.Size = new System.Drawing.Size(780, 56);
            panelScanProgress.TabIndex = 1;
            panelScanProgress.Paint += new PaintEventHandler(panelScanProgress_Paint);
            //
            // lnkScanning
            //
            lnkScanning.ActiveLinkColor = Color.FromArgb(39, 120, 230);
            lnkScanning.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lnkScanning.BackColor = Color.Transparent;
            lnkScanning.DisabledLinkColor = Color.FromArgb(180, 180, 180);
            lnkScanning.ForeColor = Color.FromArgb(39, 120, 230);
            lnkScanning.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            lnkScanning.LinkColor = Color.FromArgb(39, 120, 230);
            lnkScanning.Location = new System.Drawing.Point(650, 22);
            lnkScanning.Name = StringDecoder.Instance.Get(21178);
            lnkScanning.Size = new System.Drawing.Size(112, 21);
            lnkScanning.TabIndex = 3;
            lnkScanning.TabStop = true;
            lnkScanning.Text = StringDecoder.Instance.Get(14004);
            lnkScanning.TextAlign = System.Drawing.ContentAlignment.TopRight;
            lnkScanning.VisitedLinkColor = Color.FromArgb(39, 120, 230);
            lnkScanning.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lnkScanning_LinkClicked);
            //
            // flowScanProgress
            //
            flowScanProgress.Controls.Add(lblScanningDetails);
            flowScanProgress.Controls.Add(panelScanning);
            flowScanProgress.Location = new System.Drawing.Point(214, 3);
            flowScanProgress.Name = StringDecoder.Instance.Get(21204);
            flowScanProgress.Size = new System.Drawing.Size(489, 50);
            flowScanProgress.TabIndex = 5;
            flowScanProgress.WrapContents = false;
            //
            // lblScanningDetails
            //
            lblScanningDetails.AutoSize = true;
            lblScanningDetails.ForeColor = Color.Gray;
            lblScanningDetails.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblScanningDetails.Location = new System.Drawing.Point(0, 18);
            lblScanningDetails.Margin = new Padding(0, 18, 0, 0);
            lblScanningDetails.Name = StringDecoder.Instance.Get(21240);
            lblScanningDetails.Size = new System.Drawing.Size(77, 13);
            lblScanningDetails.TabIndex = 2;
            lblScanningDetails.Text = StringDecoder.Instance.Get(21280);
            //
            // panelScanning
            //
            panelScanning.Controls.Add(lblScanProgressPercent);
            panelScanning.Controls.Add(pictScanning);
            panelScanning.Location = new System.Drawing.Point(87, 11);
            panelScanning.Margin = new Padding(10, 11, 3, 3);
            panelScanning.Name = StringDecoder.Instance.Get(21316);
            panelScanning.Size = new System.Drawing.Size(320, 31);
            panelScanning.TabIndex = 4;
            panelScanning.Visible = false;
            //
            // lblScanProgressPercent
            //
            lblScanProgressPercent.Location = new System.Drawing.Point(271, 8);
            lblScanProgressPercent.Name = StringDecoder.Instance.Get(21346);
            lblScanProgressPercent.Size = new System.Drawing.Size(46, 13);
            lblScanProgressPercent.TabIndex = 7;
            lblScanProgressPercent.Text = StringDecoder.Instance.Get(21394);
            //
            // pictScanning
            //
            pictScanning.BackgroundImage = global::AlraVia.Properties.Resources.progress;
            pictScanning.Location = new System.Drawing.Point(3, 13);
            pictScanning.Name = StringDecoder.Instance.Get(21402);
            pictScanning.Size = new System.Drawing.Size(262, 6);
            pictScanning.TabIndex = 0;
            pictScanning.TabStop = false;
            pictScanning.Paint += new PaintEventHandler(pictScanning_Paint);
            //
            // lblScanningHeader
            //
            lblScanningHeader.AutoSize = true;
            lblScanningHeader.Location = new System.Drawing.Point(15, 22);
            lblScanningHeader.Name = StringDecoder.Instance.Get(21430);
            lblScanningHeader.Size = new System.Drawing.Size(99, 13);
            lblScanningHeader.TabIndex = 1;
            lblScanningHeader.Text = StringDecoder.Instance.Get(13774);
            //
            // panelLicense
            //
            panelLicense.Controls.Add(lblLicenseDetails);
            panelLicense.Controls.Add(lnkLicense);
            panelLicense.Controls.Add(lblLicenseHeader);
            panelLicense.Dock = System.Windows.Forms.DockStyle.Top;
            panelLicense.Location = new System.Drawing.Point(0, 0);
            panelLicense.Name = StringDecoder.Instance.Get(21468);
            panelLicense.Size = new System.Drawing.Size(780, 56);
            panelLicense.TabIndex = 0;
            panelLicense.Paint += new PaintEventHandler(panelLicense_Paint);
            //
            // lblLicenseDetails
            //
            lblLicenseDetails.AutoEllipsis = true;
            lblLicenseDetails.AutoSize = true;
            lblLicenseDetails.ForeColor = Color.Gray;
            lblLicenseDetails.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblLicenseDetails.Location = new System.Drawing.Point(214, 22);
            lblLicenseDetails.Name = StringDecoder.Instance.Get(21496);
            lblLicenseDetails.Size = new System.Drawing.Size(150, 13);
            lblLicenseDetails.TabIndex = 1;
            lblLicenseDetails.Text = StringDecoder.Instance.Get(21534);
            //
            // lnkLicense
            //
            lnkLicense.ActiveLinkColor = Color.FromArgb(39, 120, 230);
            lnkLicense.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lnkLicense.DisabledLinkColor = Color.FromArgb(180, 180, 180);
            lnkLicense.ForeColor = Color.FromArgb(39, 120, 230);
            lnkLicense.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            lnkLicense.LinkColor = Color.FromArgb(39, 120, 230);
            lnkLicense.Location = new System.Drawing.Point(653, 22);
            lnkLicense.Name = StringDecoder.Instance.Get(21602);
            lnkLicense.Size = new System.Drawing.Size(109, 21);
            lnkLicense.TabIndex = 2;
            lnkLicense.TabStop = true;
            lnkLicense.Text = StringDecoder.Instance.Get(13670);
            lnkLicense.TextAlign = System.Drawing.ContentAlignment.TopRight;
            lnkLicense.VisitedLinkColor = Color.FromArgb(39, 120, 230);
            lnkLicense.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lnkLicense_LinkClicked);
            //
            // lblLicenseHeader
            //
            lblLicenseHeader.AutoSize = true;
            lblLicenseHeader.Location = new System.Drawing.Point(15, 22);
            lblLicenseHeader.Name = StringDecoder.Instance.Get(21626);
            lblLicenseHeader.Size = new System.Drawing.Size(52, 13);
            lblLicenseHeader.TabIndex = 0;
            lblLicenseHeader.Text = StringDecoder.Instance.Get(13438);
            //
            // ctlFeature_Home
            //
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = Color.White;
            Controls.Add(panelAlert1);
            Controls.Add(panelFooter);
            Controls.Add(panelProtection);
            Controls.Add(panelScanProgress);
            Controls.Add(panelLicense);
            Name = StringDecoder.Instance.Get(14532);
            Size = new System.Drawing.Size(780, 459);
            Load += new EventHandler(ctlFeature_Home_Load);
            panelAlert1.ResumeLayout(false);
            panelAlert1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).EndInit();
            panelFooter.ResumeLayout(false);
            panelFooter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(ScanButton)).EndInit();
            panelProtection.ResumeLayout(false);
            panelProtection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictProtecion)).EndInit();
            panelScanProgress.ResumeLayout(false);
            panelScanProgress.PerformLayout();
            flowScanProgress.ResumeLayout(false);
            flowScanProgress.PerformLayout();
            panelScanning.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pictScanning)).EndInit();
            panelLicense.ResumeLayout(false);
            panelLicense.PerformLayout();
            ResumeLayout(false);
        }
    }
}
