namespace AlraVia.Features {
    partial class ctlFeature_Scan {
        /// <summary> 
        /// Variable needed by the Windows Forms designer.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctlFeature_Scan));
            this.panelScan = new AlraVia.GUI.BaseControls.Panel();
            this.pictScanProgress = new AlraVia.GUI.BaseControls.PictureBox();
            this.lblScanStatusDetails = new System.Windows.Forms.Label();
            this.cmdScanCancel = new AlraVia.GUI.BaseControls.Button();
            this.panelScanFooter = new AlraVia.GUI.BaseControls.Panel();
            this.pictBanner = new AlraVia.GUI.BaseControls.PictureBox();
            this.cmdBanner = new AlraVia.GUI.BaseControls.Button();
            this.htmlBanner = new AlraVia.GUI.HtmlRenderer.HtmlLabel();
            this.lblScanDetections = new System.Windows.Forms.Label();
            this.lblScanCategory = new System.Windows.Forms.Label();
            this.lblScanCount = new System.Windows.Forms.Label();
            this.lblScanDetail = new System.Windows.Forms.Label();
            this.lblScanType = new System.Windows.Forms.Label();
            this.cmdScanPause = new AlraVia.GUI.BaseControls.Button();
            this.lblScanStatusPercent = new System.Windows.Forms.Label();
            this.panelPreScan = new AlraVia.GUI.BaseControls.Panel();
            this.panelPreScanCustom = new AlraVia.GUI.BaseControls.Panel();
            this.lblScanCustomDetails = new System.Windows.Forms.Label();
            this.lblScanCustomHeader = new System.Windows.Forms.Label();
            this.pictureBox3 = new AlraVia.GUI.BaseControls.PictureBox();
            this.cmdScanCustom = new AlraVia.GUI.BaseControls.Button();
            this.panelPreScanQuick = new AlraVia.GUI.BaseControls.Panel();
            this.lblScanQuickHeaderRecommended = new System.Windows.Forms.Label();
            this.lblScanQuickDetails = new System.Windows.Forms.Label();
            this.lblScanQuickHeader = new System.Windows.Forms.Label();
            this.pictureBox2 = new AlraVia.GUI.BaseControls.PictureBox();
            this.cmdScanQuick = new AlraVia.GUI.BaseControls.Button();
            this.panelPreScanFull = new AlraVia.GUI.BaseControls.Panel();
            this.lblScanFullDetails = new System.Windows.Forms.Label();
            this.lblScanFullHeader = new System.Windows.Forms.Label();
            this.pictureBox1 = new AlraVia.GUI.BaseControls.PictureBox();
            this.cmdScanFull = new AlraVia.GUI.BaseControls.Button();
            this.panelPreScanFooter = new AlraVia.GUI.BaseControls.Panel();
            this.cmdUnhandledDetections = new AlraVia.GUI.BaseControls.Button();
            this.flowLayoutPanel1 = new AlraVia.GUI.BaseControls.FlowLayoutPanel();
            this.panelScan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictScanProgress)).BeginInit();
            this.panelScanFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictBanner)).BeginInit();
            this.panelPreScan.SuspendLayout();
            this.panelPreScanCustom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.panelPreScanQuick.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panelPreScanFull.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelPreScanFooter.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // panelScan
            //
            this.panelScan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(204)))), ((int)(((byte)(131)))));
            this.panelScan.Controls.Add(this.pictScanProgress);
            this.panelScan.Controls.Add(this.lblScanStatusDetails);
            this.panelScan.Controls.Add(this.cmdScanCancel);
            this.panelScan.Controls.Add(this.panelScanFooter);
            this.panelScan.Controls.Add(this.lblScanDetections);
            this.panelScan.Controls.Add(this.lblScanCategory);
            this.panelScan.Controls.Add(this.lblScanCount);
            this.panelScan.Controls.Add(this.lblScanDetail);
            this.panelScan.Controls.Add(this.lblScanType);
            this.panelScan.Controls.Add(this.cmdScanPause);
            this.panelScan.Controls.Add(this.lblScanStatusPercent);
            this.panelScan.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelScan.Location = new System.Drawing.Point(0, 459);
            this.panelScan.Name = "panelScan";
            this.panelScan.Size = new System.Drawing.Size(780, 459);
            this.panelScan.TabIndex = 1;
            //
            // pictScanProgress
            //
            this.pictScanProgress.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pictScanProgress.Image = global::AlraVia.Properties.Resources.scan_progress;
            this.pictScanProgress.Location = new System.Drawing.Point(213, 246);
            this.pictScanProgress.Name = "pictScanProgress";
            this.pictScanProgress.Size = new System.Drawing.Size(354, 10);
            this.pictScanProgress.TabIndex = 10;
            this.pictScanProgress.TabStop = false;
            this.pictScanProgress.Paint += new System.Windows.Forms.PaintEventHandler(this.pictScanProgress_Paint);
            //
            // lblScanStatusDetails
            //
            this.lblScanStatusDetails.AutoSize = true;
            this.lblScanStatusDetails.ForeColor = System.Drawing.Color.White;
            this.lblScanStatusDetails.Location = new System.Drawing.Point(575, 243);
            this.lblScanStatusDetails.Name = "lblScanStatusDetails";
            this.lblScanStatusDetails.Size = new System.Drawing.Size(61, 13);
            this.lblScanStatusDetails.TabIndex = 9;
            this.lblScanStatusDetails.Text = "";
            // 
            // cmdScanCancel
            //
            this.cmdScanCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdScanCancel.BackColor = System.Drawing.Color.White;
            this.cmdScanCancel.Location = new System.Drawing.Point(648, 311);
            this.cmdScanCancel.Name = "cmdScanCancel";
            this.cmdScanCancel.Size = new System.Drawing.Size(110, 34);
            this.cmdScanCancel.TabIndex = 8;
            this.cmdScanCancel.Text = "Cancel Scan";
            this.cmdScanCancel.Click += new System.EventHandler(this.cmdScanCancel_Click);
            // 
            // panelScanFooter
            //
            this.panelScanFooter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(244)))), ((int)(((byte)(243)))));
            this.panelScanFooter.Controls.Add(this.pictBanner);
            this.panelScanFooter.Controls.Add(this.cmdBanner);
            this.panelScanFooter.Controls.Add(this.htmlBanner);
            this.panelScanFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelScanFooter.Location = new System.Drawing.Point(0, 369);
            this.panelScanFooter.Name = "panelScanFooter";
            this.panelScanFooter.Size = new System.Drawing.Size(780, 90);
            this.panelScanFooter.TabIndex = 7;
            // 
            // pictBanner
            //
            this.pictBanner.Location = new System.Drawing.Point(0, 0);
            this.pictBanner.Name = "pictBanner";
            this.pictBanner.Size = new System.Drawing.Size(90, 90);
            this.pictBanner.TabIndex = 7;
            this.pictBanner.TabStop = false;
            this.pictBanner.Visible = false;
            // 
            // cmdBanner
            //
            this.cmdBanner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBanner.BackColor = System.Drawing.Color.White;
            this.cmdBanner.Location = new System.Drawing.Point(588, 27);
            this.cmdBanner.Name = "cmdBanner";
            this.cmdBanner.Size = new System.Drawing.Size(170, 34);
            this.cmdBanner.TabIndex = 6;
            this.cmdBanner.Text = "UNHANDLED DETECTIONS";
            this.cmdBanner.Click += new System.EventHandler(this.cmdBanner_Click);
            //
            // htmlBanner
            //
            this.htmlBanner.AutoSize = false;
            this.htmlBanner.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(244)))), ((int)(((byte)(243)))));
            this.htmlBanner.BaseStylesheet = null;
            this.htmlBanner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.htmlBanner.IsContextMenuEnabled = false;
            this.htmlBanner.IsSelectionEnabled = false;
            this.htmlBanner.Location = new System.Drawing.Point(0, 0);
            this.htmlBanner.Name = "htmlBanner";
            this.htmlBanner.Size = new System.Drawing.Size(780, 90);
            this.htmlBanner.TabIndex = 2;
            this.htmlBanner.Text = null;
            this.htmlBanner.ImageLoad += new System.EventHandler<TheArtOfDev.HtmlRenderer.Core.Entities.HtmlImageLoadEventArgs>(this.htmlBanner_ImageLoad);
            //
            // lblScanDetections
            //
            this.lblScanDetections.AutoSize = true;
            this.lblScanDetections.ForeColor = System.Drawing.Color.White;
            this.lblScanDetections.Location = new System.Drawing.Point(17, 40);
            this.lblScanDetections.Name = "lblScanDetections";
            this.lblScanDetections.Size = new System.Drawing.Size(100, 13);
            this.lblScanDetections.TabIndex = 6;
            this.lblScanDetections.Text = "";
            //
            // lblScanCategory
            //
            this.lblScanCategory.AutoEllipsis = true;
            this.lblScanCategory.ForeColor = System.Drawing.Color.White;
            this.lblScanCategory.Location = new System.Drawing.Point(17, 311);
            this.lblScanCategory.Name = "lblScanCategory";
            this.lblScanCategory.Size = new System.Drawing.Size(493, 19);
            this.lblScanCategory.TabIndex = 5;
            this.lblScanCategory.Text = "";
            //
            // lblScanCount
            //
            this.lblScanCount.AutoSize = true;
            this.lblScanCount.ForeColor = System.Drawing.Color.White;
            this.lblScanCount.Location = new System.Drawing.Point(17, 20);
            this.lblScanCount.Name = "lblScanCount";
            this.lblScanCount.Size = new System.Drawing.Size(99, 13);
            this.lblScanCount.TabIndex = 3;
            this.lblScanCount.Text = "";
            //
            // lblScanDetail
            //
            this.lblScanDetail.AutoEllipsis = true;
            this.lblScanDetail.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(162)))), ((int)(((byte)(236)))), ((int)(((byte)(210)))));
            this.lblScanDetail.Location = new System.Drawing.Point(17, 330);
            this.lblScanDetail.Name = "lblScanDetail";
            this.lblScanDetail.Size = new System.Drawing.Size(493, 22);
            this.lblScanDetail.TabIndex = 2;
            this.lblScanDetail.Text = "";
            //
            // lblScanType
            //
            this.lblScanType.AutoEllipsis = true;
            this.lblScanType.ForeColor = System.Drawing.Color.White;
            this.lblScanType.Location = new System.Drawing.Point(234, 207);
            this.lblScanType.Name = "lblScanType";
            this.lblScanType.Size = new System.Drawing.Size(313, 22);
            this.lblScanType.TabIndex = 1;
            this.lblScanType.Text = "";
            this.lblScanType.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblScanType.UseMnemonic = false;
            // 
            // cmdScanPause
            //
            this.cmdScanPause.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdScanPause.BackColor = System.Drawing.Color.White;
            this.cmdScanPause.Location = new System.Drawing.Point(526, 311);
            this.cmdScanPause.Name = "cmdScanPause";
            this.cmdScanPause.Size = new System.Drawing.Size(110, 34);
            this.cmdScanPause.TabIndex = 0;
            this.cmdScanPause.Text = "Pause Scan";
            this.cmdScanPause.Click += new System.EventHandler(this.cmdScanPause_Click);
            //
            // lblScanStatusPercent
            //
            this.lblScanStatusPercent.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblScanStatusPercent.ForeColor = System.Drawing.Color.White;
            this.lblScanStatusPercent.Location = new System.Drawing.Point(191, 57);
            this.lblScanStatusPercent.Name = "lblScanStatusPercent";
            this.lblScanStatusPercent.Size = new System.Drawing.Size(411, 158);
            this.lblScanStatusPercent.TabIndex = 4;
            this.lblScanStatusPercent.Text = "";
            this.lblScanStatusPercent.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelPreScan
            //
            this.panelPreScan.Controls.Add(this.panelPreScanCustom);
            this.panelPreScan.Controls.Add(this.panelPreScanQuick);
            this.panelPreScan.Controls.Add(this.panelPreScanFull);
            this.panelPreScan.Controls.Add(this.panelPreScanFooter);
            this.panelPreScan.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPreScan.Location = new System.Drawing.Point(0, 0);
            this.panelPreScan.Name = "panelPreScan";
            this.panelPreScan.Size = new System.Drawing.Size(780, 459);
            this.panelPreScan.TabIndex = 0;
            // 
            // panelPreScanCustom
            //
            this.panelPreScanCustom.Controls.Add(this.lblScanCustomDetails);
            this.panelPreScanCustom.Controls.Add(this.lblScanCustomHeader);
            this.panelPreScanCustom.Controls.Add(this.pictureBox3);
            this.panelPreScanCustom.Controls.Add(this.cmdScanCustom);
            this.panelPreScanCustom.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPreScanCustom.Location = new System.Drawing.Point(0, 244);
            this.panelPreScanCustom.Name = "panelPreScanCustom";
            this.panelPreScanCustom.Size = new System.Drawing.Size(780, 122);
            this.panelPreScanCustom.TabIndex = 3;
            // 
            // lblScanCustomDetails
            //
            this.lblScanCustomDetails.Location = new System.Drawing.Point(60, 55);
            this.lblScanCustomDetails.Name = "lblScanCustomDetails";
            this.lblScanCustomDetails.Size = new System.Drawing.Size(562, 46);
            this.lblScanCustomDetails.TabIndex = 8;
            this.lblScanCustomDetails.Text = "";
            // 
            // lblScanCustomHeader
            //
            this.lblScanCustomHeader.AutoSize = true;
            this.lblScanCustomHeader.Location = new System.Drawing.Point(60, 36);
            this.lblScanCustomHeader.Name = "lblScanCustomHeader";
            this.lblScanCustomHeader.Size = new System.Drawing.Size(130, 13);
            this.lblScanCustomHeader.TabIndex = 7;
            this.lblScanCustomHeader.Text = "";
            this.lblScanCustomHeader.UseMnemonic = false;
            // 
            // pictureBox3
            //
            this.pictureBox3.Image = global::AlraVia.Properties.Resources.scan_custom;
            this.pictureBox3.Location = new System.Drawing.Point(20, 36);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(30, 30);
            this.pictureBox3.TabIndex = 4;
            this.pictureBox3.TabStop = false;
            // 
            // cmdScanCustom
            //
            this.cmdScanCustom.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cmdScanCustom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(204)))), ((int)(((byte)(131)))));
            this.cmdScanCustom.ForeColor = System.Drawing.Color.White;
            this.cmdScanCustom.Location = new System.Drawing.Point(678, 44);
            this.cmdScanCustom.Name = "cmdScanCustom";
            this.cmdScanCustom.Size = new System.Drawing.Size(80, 34);
            this.cmdScanCustom.TabIndex = 3;
            this.cmdScanCustom.Text = "SCAN";
            this.cmdScanCustom.Click += new System.EventHandler(this.cmdScanCustom_Click);
            // 
            // panelPreScanQuick
            //
            this.panelPreScanQuick.Controls.Add(this.flowLayoutPanel1);
            this.panelPreScanQuick.Controls.Add(this.lblScanQuickDetails);
            this.panelPreScanQuick.Controls.Add(this.pictureBox2);
            this.panelPreScanQuick.Controls.Add(this.cmdScanQuick);
            this.panelPreScanQuick.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPreScanQuick.Location = new System.Drawing.Point(0, 122);
            this.panelPreScanQuick.Name = "panelPreScanQuick";
            this.panelPreScanQuick.Size = new System.Drawing.Size(780, 122);
            this.panelPreScanQuick.TabIndex = 2;
            this.panelPreScanQuick.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPreScanQuick_Paint);
            //
            // lblScanQuickHeaderRecommended
            //
            this.lblScanQuickHeaderRecommended.AutoSize = true;
            this.lblScanQuickHeaderRecommended.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(204)))), ((int)(((byte)(131)))));
            this.lblScanQuickHeaderRecommended.Location = new System.Drawing.Point(81, 0);
            this.lblScanQuickHeaderRecommended.Name = "lblScanQuickHeaderRecommended";
            this.lblScanQuickHeaderRecommended.Size = new System.Drawing.Size(93, 13);
            this.lblScanQuickHeaderRecommended.TabIndex = 7;
            this.lblScanQuickHeaderRecommended.Text = "";
            // 
            // lblScanQuickDetails
            //
            this.lblScanQuickDetails.Location = new System.Drawing.Point(60, 55);
            this.lblScanQuickDetails.Name = "lblScanQuickDetails";
            this.lblScanQuickDetails.Size = new System.Drawing.Size(562, 46);
            this.lblScanQuickDetails.TabIndex = 6;
            this.lblScanQuickDetails.Text = resources.GetString("lblScanQuickDetails.Text");
            // 
            // lblScanQuickHeader
            //
            this.lblScanQuickHeader.AutoSize = true;
            this.lblScanQuickHeader.Location = new System.Drawing.Point(3, 0);
            this.lblScanQuickHeader.Name = "lblScanQuickHeader";
            this.lblScanQuickHeader.Size = new System.Drawing.Size(72, 13);
            this.lblScanQuickHeader.TabIndex = 5;
            this.lblScanQuickHeader.Text = "";
            // 
            // pictureBox2
            //
            this.pictureBox2.Image = global::AlraVia.Properties.Resources.scan_quick;
            this.pictureBox2.Location = new System.Drawing.Point(20, 36);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(30, 30);
            this.pictureBox2.TabIndex = 3;
            this.pictureBox2.TabStop = false;
            // 
            // cmdScanQuick
            //
            this.cmdScanQuick.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cmdScanQuick.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(204)))), ((int)(((byte)(131)))));
            this.cmdScanQuick.ForeColor = System.Drawing.Color.White;
            this.cmdScanQuick.Location = new System.Drawing.Point(678, 44);
            this.cmdScanQuick.Name = "cmdScanQuick";
            this.cmdScanQuick.Size = new System.Drawing.Size(80, 34);
            this.cmdScanQuick.TabIndex = 2;
            this.cmdScanQuick.Text = "SCAN";
            this.cmdScanQuick.Click += new System.EventHandler(this.cmdScanQuick_Click);
            // 
            // panelPreScanFull
            //
            this.panelPreScanFull.Controls.Add(this.lblScanFullDetails);
            this.panelPreScanFull.Controls.Add(this.lblScanFullHeader);
            this.panelPreScanFull.Controls.Add(this.pictureBox1);
            this.panelPreScanFull.Controls.Add(this.cmdScanFull);
            this.panelPreScanFull.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPreScanFull.Location = new System.Drawing.Point(0, 0);
            this.panelPreScanFull.Name = "panelPreScanFull";
            this.panelPreScanFull.Size = new System.Drawing.Size(780, 122);
            this.panelPreScanFull.TabIndex = 1;
            this.panelPreScanFull.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPreScanFull_Paint);
            // 
            // lblScanFullDetails
            //
            this.lblScanFullDetails.Location = new System.Drawing.Point(60, 54);
            this.lblScanFullDetails.Name = "lblScanFullDetails";
            this.lblScanFullDetails.Size = new System.Drawing.Size(562, 46);
            this.lblScanFullDetails.TabIndex = 4;
            this.lblScanFullDetails.Text = resources.GetString("lblScanFullDetails.Text");
            // 
            // lblScanFullHeader
            //
            this.lblScanFullHeader.AutoSize = true;
            this.lblScanFullHeader.Location = new System.Drawing.Point(60, 35);
            this.lblScanFullHeader.Name = "lblScanFullHeader";
            this.lblScanFullHeader.Size = new System.Drawing.Size(65, 13);
            this.lblScanFullHeader.TabIndex = 3;
            this.lblScanFullHeader.Text = "";
            // 
            // pictureBox1
            //
            this.pictureBox1.Image = global::AlraVia.Properties.Resources.scan_full;
            this.pictureBox1.Location = new System.Drawing.Point(20, 36);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(30, 30);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // cmdScanFull
            //
            this.cmdScanFull.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cmdScanFull.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(204)))), ((int)(((byte)(131)))));
            this.cmdScanFull.ForeColor = System.Drawing.Color.White;
            this.cmdScanFull.Location = new System.Drawing.Point(678, 44);
            this.cmdScanFull.Name = "cmdScanFull";
            this.cmdScanFull.Size = new System.Drawing.Size(80, 34);
            this.cmdScanFull.TabIndex = 1;
            this.cmdScanFull.Text = "SCAN";
            this.cmdScanFull.Click += new System.EventHandler(this.cmdScanFull_Click);
            // 
            // panelPreScanFooter
            //
            this.panelPreScanFooter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(244)))), ((int)(((byte)(243)))));
            this.panelPreScanFooter.Controls.Add(this.cmdUnhandledDetections);
            this.panelPreScanFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelPreScanFooter.Location = new System.Drawing.Point(0, 369);
            this.panelPreScanFooter.Name = "panelPreScanFooter";
            this.panelPreScanFooter.Size = new System.Drawing.Size(780, 90);
            this.panelPreScanFooter.TabIndex = 0;
            // 
            // cmdUnhandledDetections
            //
            this.cmdUnhandledDetections.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdUnhandledDetections.BackColor = System.Drawing.Color.White;
            this.cmdUnhandledDetections.Location = new System.Drawing.Point(588, 27);
            this.cmdUnhandledDetections.Name = "cmdUnhandledDetections";
            this.cmdUnhandledDetections.Size = new System.Drawing.Size(170, 34);
            this.cmdUnhandledDetections.TabIndex = 5;
            this.cmdUnhandledDetections.Text = "UNHANDLED DETECTIONS";
            this.cmdUnhandledDetections.Visible = false;
            this.cmdUnhandledDetections.Click += new System.EventHandler(this.cmdUnhandledDetections_Click);
            // 
            // flowLayoutPanel1
            //
            this.flowLayoutPanel1.Controls.Add(this.lblScanQuickHeader);
            this.flowLayoutPanel1.Controls.Add(this.lblScanQuickHeaderRecommended);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(57, 36);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(509, 20);
            this.flowLayoutPanel1.TabIndex = 9;
            this.flowLayoutPanel1.WrapContents = false;
            //
            // ctlFeature_Scan
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelScan);
            this.Controls.Add(this.panelPreScan);
            this.Name = "ctlFeature_Scan";
            this.Size = new System.Drawing.Size(780, 926);
            this.Load += new System.EventHandler(this.ctlFeature_Scan_Load);
            this.panelScan.ResumeLayout(false);
            this.panelScan.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictScanProgress)).EndInit();
            this.panelScanFooter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictBanner)).EndInit();
            this.panelPreScan.ResumeLayout(false);
            this.panelPreScanCustom.ResumeLayout(false);
            this.panelPreScanCustom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.panelPreScanQuick.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panelPreScanFull.ResumeLayout(false);
            this.panelPreScanFull.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelPreScanFooter.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private AlraVia.GUI.BaseControls.Panel panelPreScan;
        private AlraVia.GUI.BaseControls.Panel panelPreScanCustom;
        private AlraVia.GUI.BaseControls.Panel panelPreScanFull;
        private AlraVia.GUI.BaseControls.Panel panelPreScanQuick;
        private System.Windows.Forms.Label lblScanFullDetails;
        private System.Windows.Forms.Label lblScanFullHeader;
        private System.Windows.Forms.Label lblScanCustomDetails;
        private System.Windows.Forms.Label lblScanCustomHeader;
        private AlraVia.GUI.BaseControls.Button cmdScanQuick;
        private System.Windows.Forms.Label lblScanQuickDetails;
        private System.Windows.Forms.Label lblScanQuickHeader;
        private AlraVia.GUI.BaseControls.Panel panelPreScanFooter;
        private AlraVia.GUI.BaseControls.Button cmdScanFull;
        private System.Windows.Forms.Label lblScanQuickHeaderRecommended;
        private AlraVia.GUI.BaseControls.Panel panelScan;
        private System.Windows.Forms.Label lblScanDetections;
        private System.Windows.Forms.Label lblScanType;
        private System.Windows.Forms.Label lblScanDetail;
        private AlraVia.GUI.BaseControls.PictureBox pictScanProgress;
        private AlraVia.GUI.BaseControls.Button cmdScanCancel;
        private AlraVia.GUI.BaseControls.Panel panelScanFooter;
        private AlraVia.GUI.HtmlRenderer.HtmlLabel htmlBanner;
        private AlraVia.GUI.BaseControls.Button cmdUnhandledDetections;
        public AlraVia.GUI.BaseControls.Button cmdScanPause;
        private System.Windows.Forms.Label lblScanStatusDetails;
        private System.Windows.Forms.Label lblScanCategory;
        private System.Windows.Forms.Label lblScanStatusPercent;
        private System.Windows.Forms.Label lblScanCount;
        private AlraVia.GUI.BaseControls.Button cmdBanner;
        private AlraVia.GUI.BaseControls.PictureBox pictBanner;
        private AlraVia.GUI.BaseControls.Button cmdScanCustom;
        private AlraVia.GUI.BaseControls.PictureBox pictureBox3;
        private AlraVia.GUI.BaseControls.PictureBox pictureBox1;
        private AlraVia.GUI.BaseControls.PictureBox pictureBox2;
        private AlraVia.GUI.BaseControls.FlowLayoutPanel flowLayoutPanel1;
    }
}
