namespace AlraVia
{
    partial class frmPreUninstall
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPreUninstall));
            this.cmdUninstall = new AlraVia.GUI.BaseControls.Button();
            this.pictHead = new AlraVia.GUI.BaseControls.PictureBox();
            this.lblHeader = new System.Windows.Forms.Label();
            this.htmlMessage = new AlraVia.GUI.HtmlRenderer.HtmlLabel();
            this.cmdOK = new AlraVia.GUI.BaseControls.Button();
            this.pictSave = new AlraVia.GUI.BaseControls.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictHead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictSave)).BeginInit();
            this.SuspendLayout();
            //
            // cmdUninstall
            //
            this.cmdUninstall.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cmdUninstall.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.cmdUninstall.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdUninstall.ForeColor = System.Drawing.Color.White;
            this.cmdUninstall.Location = new System.Drawing.Point(213, 298);
            this.cmdUninstall.Name = rsLicence.Temp_1390;
            this.cmdUninstall.Size = new System.Drawing.Size(142, 34);
            this.cmdUninstall.TabIndex = 8;
            this.cmdUninstall.Text = Managers.LanguageManager.GetString("btnUninstall", "Uninstall");
            this.cmdUninstall.Click += new System.EventHandler(this.cmdUninstall_Click);
            //
            // pictHead
            //
            this.pictHead.Image = global::AlraVia.Properties.Resources.info_image_large;
            this.pictHead.Location = new System.Drawing.Point(22, 21);
            this.pictHead.Name = rsLicence.Temp_2407;
            this.pictHead.Size = new System.Drawing.Size(220, 70);
            this.pictHead.TabIndex = 13;
            this.pictHead.TabStop = false;
            this.pictHead.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Header_MouseDown);
            //
            // lblHeader
            //
            this.lblHeader.AutoSize = true;
            this.lblHeader.BackColor = System.Drawing.Color.FromArgb(2, 204, 131);
            this.lblHeader.ForeColor = System.Drawing.Color.White;
            this.lblHeader.Location = new System.Drawing.Point(96, 61);
            this.lblHeader.Name = rsLicence.Temp_1033;
            this.lblHeader.Size = new System.Drawing.Size(234, 13);
            this.lblHeader.TabIndex = 14;
            this.lblHeader.Text = Managers.LanguageManager.GetString("HeadUPControl", "Before you uninstall");
            this.lblHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Header_MouseDown);
            //
            // htmlMessage
            //
            this.htmlMessage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.htmlMessage.AutoSize = false;
            this.htmlMessage.BackColor = System.Drawing.SystemColors.Window;
            this.htmlMessage.BaseStylesheet = null;
            this.htmlMessage.IsContextMenuEnabled = false;
            this.htmlMessage.IsSelectionEnabled = false;
            this.htmlMessage.Location = new System.Drawing.Point(22, 121);
            this.htmlMessage.Name = rsLicence.Temp_2247;
            this.htmlMessage.Size = new System.Drawing.Size(519, 164);
            this.htmlMessage.TabIndex = 12;
            this.htmlMessage.Text = rsLicence.Temp_1014;
            this.htmlMessage.ImageLoad += new System.EventHandler<TheArtOfDev.HtmlRenderer.Core.Entities.HtmlImageLoadEventArgs>(this.htmlMessage_ImageLoad);
            //
            // cmdOK
            //
            this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cmdOK.BackColor = System.Drawing.Color.FromArgb(2, 204, 131);
            this.cmdOK.ForeColor = System.Drawing.Color.White;
            this.cmdOK.Location = new System.Drawing.Point(363, 298);
            this.cmdOK.Name = rsLicence.Temp_537;
            this.cmdOK.Size = new System.Drawing.Size(180, 34);
            this.cmdOK.TabIndex = 7;
            this.cmdOK.Text = Managers.LanguageManager.GetString("btnOKControl", "Scan first");
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            //
            // pictSave
            //
            this.pictSave.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pictSave.Image = global::AlraVia.Properties.Resources.pizzasublogo;
            this.pictSave.Location = new System.Drawing.Point(429, 150);
            this.pictSave.Name = rsLicence.Temp_1237;
            this.pictSave.Size = new System.Drawing.Size(106, 106);
            this.pictSave.TabIndex = 15;
            this.pictSave.TabStop = false;
            this.pictSave.Visible = false;
            //
            // frmPreUninstall
            //
            this.AcceptButton = this.cmdOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.cmdUninstall;
            this.ClientSize = new System.Drawing.Size(560, 350);
            this.Controls.Add(this.pictSave);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.pictHead);
            this.Controls.Add(this.htmlMessage);
            this.Controls.Add(this.cmdUninstall);
            this.Controls.Add(this.cmdOK);
            this.Icon = (System.Drawing.Icon)resources.GetObject(rsLicence.Temp_47);
            this.Name = rsLicence.Temp_400;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = rsLicence.Temp_400;
            this.Controls.SetChildIndex(this.cmdOK, 0);
            this.Controls.SetChildIndex(this.cmdUninstall, 0);
            this.Controls.SetChildIndex(this.htmlMessage, 0);
            this.Controls.SetChildIndex(this.pictHead, 0);
            this.Controls.SetChildIndex(this.lblHeader, 0);
            this.Controls.SetChildIndex(this.pictSave, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictHead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictSave)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private AlraVia.Managers.ConfigurationManager.PreUninstallActions InitialPreUninstallAction;
        private AlraVia.Managers.ConfigurationManager.PreUninstallActions _PreUninstallAction;

        internal AlraVia.Managers.ConfigurationManager.PreUninstallActions PreUninstallAction
        {
            get { return _PreUninstallAction; }
            set { _PreUninstallAction = value; }
        }

        private AlraVia.GUI.BaseControls.Button cmdUninstall;
        private AlraVia.GUI.BaseControls.Button cmdOK;
        private AlraVia.GUI.HtmlRenderer.HtmlLabel htmlMessage;
        private AlraVia.GUI.BaseControls.PictureBox pictHead;
        private System.Windows.Forms.Label lblHeader;
        private AlraVia.GUI.BaseControls.PictureBox pictSave;
    }
}
