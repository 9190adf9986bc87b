/*
 * Shows a choice of search provider for a browser reset and hands the choice back to the caller
 * through SelectedResetBrowserProvider. The constructor applies risk or default colours to the
 * base form, calls InitializeComponent to build the child controls, styles and labels those
 * controls, and then calls updateControls to fill the hint for the option checked at start. Each
 * radio button's CheckedChanged handler calls updateControls, so the HTML hint tracks the checked
 * option. OK turns the checked radio button into a provider value, queues an event log entry and
 * sets DialogResult.OK. Cancel records Cancel and sets DialogResult.Cancel.
 */
#pragma warning disable

namespace AlraVia {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using AlraVia.BaseControls;
    using AlraVia.GUI;
    using AlraVia.Managers;
    using Reason.rsEngine;
    using Reason.rsEngine.Utilities;

    public class frmResetBrowsers :frmBase {
        /// <summary>
        /// Starts as None and changes only in cmdOK_Click or cmdCancel_Click, so a form closed any
        /// other way reports None.
        /// </summary>
        private BrowserManager.ResetBrowserProviders selectedResetBrowserProvider = BrowserManager.ResetBrowserProviders.None;
        private System.ComponentModel.IContainer components;
        private AlraVia.GUI.BaseControls.Button cmdOK;
        private AlraVia.GUI.BaseControls.Button cmdCancel;
        private AlraVia.GUI.BaseControls.RadioButton rdoProviderYahoo;
        private AlraVia.GUI.BaseControls.RadioButton rdoProviderBing;
        private AlraVia.GUI.BaseControls.RadioButton rdoProviderGoogle;
        private AlraVia.GUI.BaseControls.RadioButton rdoProviderNone;
        private AlraVia.GUI.HtmlRenderer.HtmlLabel htmlEULA;
        private Label lblHeaderSub;
        private Label lblHeader;

        /// <summary>
        /// Meant to be read after the form closes. It tells the caller which provider was picked,
        /// or Cancel.
        /// </summary>
        internal BrowserManager.ResetBrowserProviders SelectedResetBrowserProvider {
            get {
                return this.selectedResetBrowserProvider;
            }
        }

        /// <summary>
        /// A message longer than five characters replaces the default header. cancel shows or hides
        /// the Cancel button, and risk swaps the accent colours. Any exception is logged and
        /// swallowed, so the form can still appear with part of its setup undone.
        /// </summary>
        internal frmResetBrowsers(List<WebBrowserUtils.WebBrowsers> webBrowsers, string message, string ok, bool cancel, bool risk) {
            try {
                this.DoubleBuffered = true;
                this.setMovable(true);
                this.setInherit(false);
                this.ShowInTaskbar = false;
                this.setAutoScale(true);
                this.setMinWidth(4);
                this.setMinHeight(7);
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.setShowLogo(true);
                this.ForeColor = risk ? Color.White : Color.White;
                this.setFill(true);
                this.setColorFocused(risk ? ColorTable.ColorButtonOKBackRisk : ColorTable.ColorButtonOKBackDefault);
                this.setColorUp(risk ? ColorTable.ColorButtonOKFaceRisk : ColorTable.ColorButtonOKFaceDefault);
                this.setColorHot(risk ? ColorTable.ColorButtonOKFaceHotRisk : ColorTable.ColorButtonOKFaceHotDefault);
                this.setColorPressed(risk ? ColorTable.ColorButtonOKFacePressedRisk : ColorTable.ColorButtonOKFacePressedDefault);
                this.setSize(40);
                this.setFocusOffset(-4);
                this.setEdgeRounding(5);
                // Must run before the lines below, because they use child controls that are only
                // created here.
                this.InitializeComponent();
                this.Text = "AlraVia";
                this.lblHeader.Font = ResourceManager.getSystemFontBold();
                this.lblHeader.ForeColor = ColorTable.ColorFaceOnWhiteDefault;
                // A five-character message such as "Hello" falls back to the localized prompt,
                // while a ten-character one such as "Choose now" is shown as is. A null message
                // throws here and lands in the catch block, so the rest of the setup is skipped.
                this.lblHeader.Text = (message.Length > 5) ? message : LanguageManager.getString("Utils_frmBrowsers_WebBrowserSelect", null);
                this.lblHeaderSub.Font = ResourceManager.getSystemFont();
                this.lblHeaderSub.ForeColor = ColorTable.ColorFaceOnWhiteMedium;
                this.lblHeaderSub.Text = LanguageManager.getString("Utils_frmBrowsers_WebBrowserSelectSub", null);
                this.rdoProviderYahoo.Font = ResourceManager.getSystemFontBold();
                this.rdoProviderYahoo.ForeColor = ColorTable.ColorFaceOnWhiteDefault;
                if(risk) {
                    this.rdoProviderYahoo.ColorControlFilled = ColorTable.ColorButtonOKBackRisk;
                }
                this.rdoProviderYahoo.Text = string.Concat("AlraVia - ", LanguageManager.getString("WPMSP_Key1", null), "");
                this.rdoProviderBing.Font = ResourceManager.getSystemFont();
                this.rdoProviderBing.ForeColor = ColorTable.ColorFaceOnWhiteDefault;
                if(risk) {
                    this.rdoProviderBing.ColorControlFilled = ColorTable.ColorButtonOKBackRisk;
                }
                this.rdoProviderBing.Text = "Bing";
                this.rdoProviderGoogle.Font = ResourceManager.getSystemFont();
                this.rdoProviderGoogle.ForeColor = ColorTable.ColorFaceOnWhiteDefault;
                if(risk) {
                    this.rdoProviderGoogle.ColorControlFilled = ColorTable.ColorButtonOKBackRisk;
                }
                this.rdoProviderGoogle.Text = "Google";
                this.rdoProviderNone.Font = ResourceManager.getSystemFont();
                this.rdoProviderNone.ForeColor = ColorTable.ColorFaceOnWhiteDefault;
                if(risk) {
                    this.rdoProviderNone.ColorControlFilled = ColorTable.ColorButtonOKBackRisk;
                }
                this.rdoProviderNone.Text = LanguageManager.getString("Home_frmHome_noDefaultWebBrowser1", "Cancel");
                this.cmdOK.Font = ResourceManager.getSystemFontBold();
                if(risk) {
                    this.cmdOK.setButtonOKRisk();
                }else {
                    this.cmdOK.setButtonOK();
                }
                // The OK text is set before updateControls runs, because updateControls puts this
                // text into the hint.
                this.cmdOK.Text = LanguageManager.getString("frmBase_Rebootbutton_OK_text", "Save all and power off");
                // When cancel is false, the button stays hidden. The dialog can then close only
                // through OK or the window frame, and closing through the frame leaves the
                // provider at None.
                if(cancel) {
                    this.cmdCancel.Font = ResourceManager.getSystemFont();
                    this.cmdCancel.setButtonCancel();
                    this.cmdCancel.Text = LanguageManager.getString("frmBase_Rebootbutton_CANCEL_text", "Cancel");
                    this.cmdCancel.Visible = true;
                }else {
                    this.cmdCancel.Visible = false;
                }
                // InitializeComponent checks the Yahoo option by default, so this first call shows
                // the Yahoo hint.
                this.updateControls();
            }catch(Exception exception1) {
                LogManager.logError("", "frmResetBrowsers", "frmResetBrowsers", "Constructor", exception1);
            }
        }

        /// <summary>
        /// Builds the hint for the checked option. It takes a localized sentence, or a built-in
        /// default, swaps %button% for the current OK text, wraps it in a div and formats it as
        /// HTML. The None option hides the hint. If no option is checked, nothing changes.
        /// </summary>
        private void updateControls() {
            if(this.rdoProviderYahoo.Checked) {
                this.htmlEULA.Text = ResourceManager.formatHTML(string.Concat("<div>", LanguageManager.getString("Utils_frmResetBrowsers_Yahoo", string.Concat("Click ", this.cmdOK.Text, " to use Yahoo Search.")).Replace("%button%", this.cmdOK.Text), "</div>"), "", ColorTable.HTMLFaceOnWhiteMedium);
                this.htmlEULA.Visible = true;
            }else if(this.rdoProviderBing.Checked) {
                this.htmlEULA.Text = ResourceManager.formatHTML(string.Concat("<div>", LanguageManager.getString("Utils_frmResetBrowsers_Bing", string.Concat("Click ", this.cmdOK.Text, " to use Bing.")).Replace("%button%", this.cmdOK.Text), "</div>"), "", ColorTable.HTMLFaceOnWhiteMedium);
                this.htmlEULA.Visible = true;
            }else if(this.rdoProviderGoogle.Checked) {
                this.htmlEULA.Text = ResourceManager.formatHTML(string.Concat("<div>", LanguageManager.getString("Utils_frmResetBrowsers_Google", string.Concat("Click ", this.cmdOK.Text, " to use Google.")).Replace("%button%", this.cmdOK.Text), "</div>"), "", ColorTable.HTMLFaceOnWhiteMedium);
                this.htmlEULA.Visible = true;
            }else if(this.rdoProviderNone.Checked) {
                this.htmlEULA.Visible = false;
            }
        }

        private void rdoProviderYahoo_CheckedChanged(object sender, EventArgs e) {
            this.updateControls();
        }

        private void rdoProviderBing_CheckedChanged(object sender, EventArgs e) {
            this.updateControls();
        }

        private void rdoProviderGoogle_CheckedChanged(object sender, EventArgs e) {
            this.updateControls();
        }

        private void rdoProviderNone_CheckedChanged(object sender, EventArgs e) {
            this.updateControls();
        }

        /// <summary>
        /// Turns the checked radio button into a provider value. If none is checked, the field
        /// keeps its earlier value.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e) {
            if(this.rdoProviderYahoo.Checked) {
                this.selectedResetBrowserProvider = BrowserManager.ResetBrowserProviders.Yahoo;
            }else if(this.rdoProviderBing.Checked) {
                this.selectedResetBrowserProvider = BrowserManager.ResetBrowserProviders.Bing;
            }else if(this.rdoProviderGoogle.Checked) {
                this.selectedResetBrowserProvider = BrowserManager.ResetBrowserProviders.Google;
            }else if(this.rdoProviderNone.Checked) {
                this.selectedResetBrowserProvider = BrowserManager.ResetBrowserProviders.None;
            }
            // The choice is queued for the event log before DialogResult is set. Setting
            // DialogResult closes a form that was shown as a dialog.
            EventLogManager.addQueuedEventLog(new EventLogManager.EventLog("ResetBrowsers", "", "Message", this.selectedResetBrowserProvider.ToString(), 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion));
            this.DialogResult = DialogResult.OK;
        }

        private void cmdCancel_Click(object sender, EventArgs e) {
            EventLogManager.addQueuedEventLog(new EventLogManager.EventLog("ResetBrowsers", "", "Message", "Cancel", 0, 0, 0, 0, 0, 0, 0, Program.CurrentVersion));
            // Cancel is a separate value from None, so the caller can tell a dismissed dialog
            // apart from an explicit choice of no provider.
            this.selectedResetBrowserProvider = BrowserManager.ResetBrowserProviders.Cancel;
            this.DialogResult = DialogResult.Cancel;
        }

        private void htmlEULA_LinkClicked(object sender, TheArtOfDev.HtmlRenderer.Core.Entities.HtmlLinkClickedEventArgs e) {
            try {
                if(e.Link.StartsWith("www.")) {
                    ProcessesUtils.executeProcessWebBrowser(e.Link, true);
                }
            }catch(Exception exception1) {
                LogManager.logError("", "Form", "htmlEULA_LinkClicked", "Constructor", exception1);
            }
        }

        /// <summary>
        /// Releases the designer component container when it exists, then lets the base form
        /// dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls. The texts set here are replaced by the constructor.
        /// Yahoo starts checked and htmlEULA starts hidden until updateControls runs. Each
        /// SetChildIndex(…, 0) call moves its control to the front, so lblHeader, moved last, ends
        /// up on top of the z-order.
        /// </summary>
        private void InitializeComponent() {
            this.cmdOK = new AlraVia.GUI.BaseControls.Button();
            this.cmdCancel = new AlraVia.GUI.BaseControls.Button();
            this.rdoProviderYahoo = new AlraVia.GUI.BaseControls.RadioButton();
            this.rdoProviderBing = new AlraVia.GUI.BaseControls.RadioButton();
            this.rdoProviderGoogle = new AlraVia.GUI.BaseControls.RadioButton();
            this.rdoProviderNone = new AlraVia.GUI.BaseControls.RadioButton();
            this.htmlEULA = new AlraVia.GUI.HtmlRenderer.HtmlLabel();
            this.lblHeaderSub = new Label();
            this.lblHeader = new Label();
            this.SuspendLayout();
            this.cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdOK.BackColor = Color.FromArgb(2, 0xcc, 0x83);
            this.cmdOK.ForeColor = Color.White;
            this.cmdOK.Location = new Point(279, 307);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(180, 0x22);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "Save all and power off";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            this.cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdCancel.BackColor = Color.FromArgb(240, 240, 240);
            this.cmdCancel.ForeColor = Color.White;
            this.cmdCancel.Location = new Point(0xbf, 0x133);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(80, 0x22);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            this.rdoProviderYahoo.AutoSize = true;
            this.rdoProviderYahoo.Checked = true;
            this.rdoProviderYahoo.Location = new Point(0x1b, 0x8f);
            this.rdoProviderYahoo.Name = "rdoProviderYahoo";
            this.rdoProviderYahoo.Size = new Size(140, 0x11);
            this.rdoProviderYahoo.TabIndex = 7;
            this.rdoProviderYahoo.TabStop = true;
            this.rdoProviderYahoo.Text = "AlraVia - Yahoo";
            this.rdoProviderYahoo.UseVisualStyleBackColor = true;
            this.rdoProviderYahoo.CheckedChanged += new EventHandler(this.rdoProviderYahoo_CheckedChanged);
            this.rdoProviderBing.AutoSize = true;
            this.rdoProviderBing.Location = new Point(0x1b, 170);
            this.rdoProviderBing.Name = "rdoProviderBing";
            this.rdoProviderBing.Size = new Size(0x5c, 0x11);
            this.rdoProviderBing.TabIndex = 8;
            this.rdoProviderBing.Text = "Bing";
            this.rdoProviderBing.UseVisualStyleBackColor = true;
            this.rdoProviderBing.CheckedChanged += new EventHandler(this.rdoProviderBing_CheckedChanged);
            this.rdoProviderGoogle.AutoSize = true;
            this.rdoProviderGoogle.Location = new Point(0x1b, 0xc5);
            this.rdoProviderGoogle.Name = "rdoProviderGoogle";
            this.rdoProviderGoogle.Size = new Size(0x3b, 0x11);
            this.rdoProviderGoogle.TabIndex = 9;
            this.rdoProviderGoogle.Text = "Google";
            this.rdoProviderGoogle.UseVisualStyleBackColor = true;
            this.rdoProviderGoogle.CheckedChanged += new EventHandler(this.rdoProviderGoogle_CheckedChanged);
            this.rdoProviderNone.AutoSize = true;
            this.rdoProviderNone.Location = new Point(0x1b, 0xe0);
            this.rdoProviderNone.Name = "rdoProviderNone";
            this.rdoProviderNone.Size = new Size(0xb6, 0x11);
            this.rdoProviderNone.TabIndex = 10;
            this.rdoProviderNone.Text = "Cancel";
            this.rdoProviderNone.UseVisualStyleBackColor = true;
            this.rdoProviderNone.CheckedChanged += new EventHandler(this.rdoProviderNone_CheckedChanged);
            this.htmlEULA.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.htmlEULA.AutoSize = false;
            this.htmlEULA.BackColor = SystemColors.Window;
            this.htmlEULA.BaseStylesheet = null;
            this.htmlEULA.IsContextMenuEnabled = false;
            this.htmlEULA.IsSelectionEnabled = false;
            this.htmlEULA.Location = new Point(0x1b, 0x10a);
            this.htmlEULA.Name = "htmlEULA";
            this.htmlEULA.Size = new Size(0x1a5, 0x1f);
            this.htmlEULA.TabIndex = 11;
            this.htmlEULA.Text = "htmlEULA";
            this.htmlEULA.Visible = false;
            this.htmlEULA.LinkClicked += new EventHandler<TheArtOfDev.HtmlRenderer.Core.Entities.HtmlLinkClickedEventArgs>(this.htmlEULA_LinkClicked);
            this.lblHeaderSub.AutoSize = true;
            this.lblHeaderSub.Location = new Point(0x19, 0x73);
            this.lblHeaderSub.Name = "lblHeaderSub";
            this.lblHeaderSub.Size = new Size(0x117, 13);
            this.lblHeaderSub.TabIndex = 12;
            this.lblHeaderSub.Text = "Label2";
            this.lblHeader.Location = new Point(0x17, 0x3e);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new Size(0x1b2, 50);
            this.lblHeader.TabIndex = 13;
            this.lblHeader.Text = "Label1";
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.ClientSize = new Size(0x1db, 360);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.lblHeaderSub);
            this.Controls.Add(this.htmlEULA);
            this.Controls.Add(this.rdoProviderNone);
            this.Controls.Add(this.rdoProviderGoogle);
            this.Controls.Add(this.rdoProviderBing);
            this.Controls.Add(this.rdoProviderYahoo);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Name = "frmResetBrowsers";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "frmResetBrowsers";
            this.Controls.SetChildIndex(this.cmdOK, 0);
            this.Controls.SetChildIndex(this.cmdCancel, 0);
            this.Controls.SetChildIndex(this.rdoProviderYahoo, 0);
            this.Controls.SetChildIndex(this.rdoProviderBing, 0);
            this.Controls.SetChildIndex(this.rdoProviderGoogle, 0);
            this.Controls.SetChildIndex(this.rdoProviderNone, 0);
            this.Controls.SetChildIndex(this.htmlEULA, 0);
            this.Controls.SetChildIndex(this.lblHeaderSub, 0);
            this.Controls.SetChildIndex(this.lblHeader, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
