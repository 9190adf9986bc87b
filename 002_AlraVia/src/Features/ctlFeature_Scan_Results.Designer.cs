namespace AlraVia.Features
{
    partial class ctlFeature_Scan_Results
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>The screen's controls: just those its code uses, and the panels that hold them.</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelHeader = new AlraVia.GUI.BaseControls.Panel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.panelListHeader = new AlraVia.GUI.BaseControls.Panel();
            this.ckHeader = new HeaderCheckBox();
            this.lblCheckedCounts = new System.Windows.Forms.Label();
            this.listScanResults = new AlraVia.GUI.BaseControls.ListView();
            this.panelFooter = new AlraVia.GUI.BaseControls.Panel();
            this.pictLoading = new AlraVia.GUI.BaseControls.PictureBox();
            this.cmdQuarantine = new AlraVia.GUI.BaseControls.Button();
            this.panelSupportTFN = new AlraVia.GUI.BaseControls.Panel();
            this.pictTFN = new AlraVia.GUI.BaseControls.PictureBox();
            this.htmlTFN = new AlraVia.GUI.HtmlRenderer.HtmlLabel();
            this.hpAdvisory = new AlraVia.GUI.HtmlRenderer.HtmlLabel();
            this.menuScanResult = new AlraVia.GUI.BaseControls.ContextMenuStrip();
            this.menuView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuResolve = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExclude = new System.Windows.Forms.ToolStripMenuItem();
            this.panelHeader.SuspendLayout();
            this.panelListHeader.SuspendLayout();
            this.panelFooter.SuspendLayout();
            this.panelSupportTFN.SuspendLayout();
            this.menuScanResult.SuspendLayout();
            this.SuspendLayout();
            //
            // panelHeader
            //
            this.panelHeader.BackColor = System.Drawing.Color.FromArgb(41, 45, 49);
            this.panelHeader.Controls.Add(this.lblHeader);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Size = new System.Drawing.Size(780, 50);
            this.panelHeader.Paint += new System.Windows.Forms.PaintEventHandler(this.Panel1_Paint);
            this.lblHeader.AutoSize = true;
            this.lblHeader.ForeColor = System.Drawing.Color.White;
            this.lblHeader.Location = new System.Drawing.Point(20, 17);
            //
            // panelListHeader: the "all" checkbox and the counts
            //
            this.panelListHeader.Controls.Add(this.ckHeader);
            this.panelListHeader.Controls.Add(this.lblCheckedCounts);
            this.panelListHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelListHeader.Size = new System.Drawing.Size(780, 34);
            this.panelListHeader.Paint += new System.Windows.Forms.PaintEventHandler(this.Panel2_Paint);
            this.ckHeader.Location = new System.Drawing.Point(23, 8);
            this.ckHeader.Size = new System.Drawing.Size(17, 17);
            this.ckHeader.CheckedChanged += new System.EventHandler(this.ckHeader_CheckedChanged);
            this.lblCheckedCounts.AutoSize = true;
            this.lblCheckedCounts.Location = new System.Drawing.Point(50, 10);
            //
            // listScanResults: owner-drawn, with the checkboxes its code draws and counts
            //
            this.listScanResults.CheckBoxes = true;
            this.listScanResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listScanResults.FullRowSelect = true;
            this.listScanResults.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listScanResults.MultiSelect = false;
            this.listScanResults.OwnerDraw = true;
            this.listScanResults.ShowItemToolTips = true;
            this.listScanResults.SmallImageList = new System.Windows.Forms.ImageList(this.components) { ImageSize = new System.Drawing.Size(1, 33) };
            this.listScanResults.View = System.Windows.Forms.View.Details;
            this.listScanResults.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listScanResults_DrawItem);
            this.listScanResults.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listScanResults_DrawSubItem);
            this.listScanResults.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listScanResults_ItemChecked);
            this.listScanResults.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listScanResults_MouseClick);
            this.listScanResults.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ListScanResultsMouseClickEvent);
            //
            // panelFooter: the load bar, the support banner and Quarantine
            //
            this.panelFooter.BackColor = System.Drawing.Color.FromArgb(242, 244, 243);
            this.panelFooter.Controls.Add(this.pictLoading);
            this.panelFooter.Controls.Add(this.panelSupportTFN);
            this.panelFooter.Controls.Add(this.cmdQuarantine);
            this.panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFooter.Size = new System.Drawing.Size(780, 90);
            this.pictLoading.Location = new System.Drawing.Point(20, 40);
            this.pictLoading.Size = new System.Drawing.Size(354, 10);
            this.pictLoading.Paint += new System.Windows.Forms.PaintEventHandler(this.pictLoading_Paint);
            this.cmdQuarantine.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cmdQuarantine.Enabled = false;
            this.cmdQuarantine.Location = new System.Drawing.Point(588, 27);
            this.cmdQuarantine.Size = new System.Drawing.Size(170, 34);
            this.cmdQuarantine.Click += new System.EventHandler(this.cmdQuarantine_Click);
            this.panelSupportTFN.Controls.Add(this.htmlTFN);
            this.panelSupportTFN.Controls.Add(this.pictTFN);
            this.panelSupportTFN.Location = new System.Drawing.Point(0, 0);
            this.panelSupportTFN.Size = new System.Drawing.Size(560, 90);
            this.panelSupportTFN.Visible = false;
            this.pictTFN.Size = new System.Drawing.Size(90, 90);
            this.pictTFN.Visible = false;
            this.htmlTFN.Location = new System.Drawing.Point(96, 0);
            this.htmlTFN.Size = new System.Drawing.Size(460, 90);
            this.hpAdvisory.Visible = false;
            this.hpAdvisory.ImageLoad += new System.EventHandler<TheArtOfDev.HtmlRenderer.Core.Entities.HtmlImageLoadEventArgs>(this.hpAdvisory_ImageLoad_1);
            //
            // menuScanResult
            //
            this.menuScanResult.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.menuView, this.menuOpen, this.menuResolve, this.menuExclude });
            this.menuScanResult.Opening += new System.ComponentModel.CancelEventHandler(this.DynListScanResultsContextMenuOpening);
            this.menuView.Click += new System.EventHandler(this.menuView_Click);
            this.menuOpen.Click += new System.EventHandler(this.OpenLocationToolStripMenuItem_Click);
            this.menuResolve.Click += new System.EventHandler(this.ResolveLocationToolStripMenuItem_Click);
            this.menuExclude.Click += new System.EventHandler(this.ExcludeToolStripMenuItem_Click);
            //
            // ctlFeature_Scan_Results
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.listScanResults);
            this.Controls.Add(this.panelListHeader);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.panelFooter);
            this.Controls.Add(this.hpAdvisory);
            this.Size = new System.Drawing.Size(780, 459);
            this.Load += new System.EventHandler(this.ctlFeature_Scan_Results_Load);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelListHeader.ResumeLayout(false);
            this.panelListHeader.PerformLayout();
            this.panelFooter.ResumeLayout(false);
            this.panelSupportTFN.ResumeLayout(false);
            this.menuScanResult.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private AlraVia.GUI.BaseControls.Panel panelHeader;
        private System.Windows.Forms.Label lblHeader;
        private AlraVia.GUI.BaseControls.Panel panelListHeader;
        private HeaderCheckBox ckHeader;
        private System.Windows.Forms.Label lblCheckedCounts;
        private AlraVia.GUI.BaseControls.ListView listScanResults;
        private AlraVia.GUI.BaseControls.Panel panelFooter;
        private AlraVia.GUI.BaseControls.PictureBox pictLoading;
        private AlraVia.GUI.BaseControls.Button cmdQuarantine;
        private AlraVia.GUI.BaseControls.Panel panelSupportTFN;
        private AlraVia.GUI.BaseControls.PictureBox pictTFN;
        private AlraVia.GUI.HtmlRenderer.HtmlLabel htmlTFN;
        private AlraVia.GUI.HtmlRenderer.HtmlLabel hpAdvisory;
        private AlraVia.GUI.BaseControls.ContextMenuStrip menuScanResult;
        private System.Windows.Forms.ToolStripMenuItem menuView;
        private System.Windows.Forms.ToolStripMenuItem menuOpen;
        private System.Windows.Forms.ToolStripMenuItem menuResolve;
        private System.Windows.Forms.ToolStripMenuItem menuExclude;
    }
}
