/*
 * Shows the summary screen for a finished scan: scan type, padded file count, elapsed time, an
 * optional alert strip and a subscription banner in the footer. The constructor first builds the
 * designer layout through InitializeComponent, then replaces its fonts, colours and placeholder
 * text with localized strings from LanguageManager and with values from the scan results passed
 * in. The Continue button returns to the Home feature, and the banner button opens a web page.
 * That button is visible only when SubscriptionManager does not report an Active subscription. Two
 * Paint handlers draw one-pixel separator lines, and every handler logs exceptions rather than
 * letting them escape.
 */
using System;
using Reason.garraRen;

#region "Imports"
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using AlraVia.GUI;
using AlraVia.Managers;
#endregion

namespace AlraVia.Features
{
    /// <summary>
    /// This feature is shown when a scan is completed.  It shows the ScanResults for the scan.
    /// </summary>
    internal class ctlFeature_Scan_Post : UserControl
    {

        #region "Member Variables"
        /// <summary>
        /// Keeps the results handed to the constructor; the constructor itself reads the parameter
        /// of the same name, which shadows this field.
        /// </summary>
        private Reason.rsEngine.ScanManager.ScanResults ScanResults;

        /// <summary>
        /// Container released in Dispose when it is non-null; InitializeComponent never assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private AlraVia.GUI.BaseControls.Panel panelFooter;
        private AlraVia.GUI.BaseControls.Button cmdContinue;
        private System.Windows.Forms.Label lblScanned;
        private System.Windows.Forms.Label lblDetections;
        private System.Windows.Forms.Label lblScanTime;
        private System.Windows.Forms.Label lblScanType;
        private AlraVia.GUI.BaseControls.Panel panelHeader;
        private AlraVia.GUI.BaseControls.PictureBox pictHeader;
        private System.Windows.Forms.Label lblSubHeader;
        private System.Windows.Forms.Label lblHeader;
        private AlraVia.GUI.BaseControls.Panel panelAlert;
        private AlraVia.GUI.BaseControls.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblAlert;
        private AlraVia.GUI.BaseControls.Panel panel1;
        private AlraVia.GUI.BaseControls.PictureBox pictBanner;
        private AlraVia.GUI.HtmlRenderer.HtmlLabel htmlBanner;
        private AlraVia.GUI.BaseControls.Button cmdBanner;

        #endregion

        #region "_Constructors"
        internal ctlFeature_Scan_Post(Reason.rsEngine.ScanManager.ScanResults ScanResults)
        {
            // Any exception here is logged and the remaining steps are skipped, so later controls
            // keep the designer defaults set in InitializeComponent (for example a disabled
            // Continue button).
            try
            {
                // Turn on double buffering to avoid flickering
                this.DoubleBuffered = true;

                //Create the interface
                InitializeComponent();

                // Save the results of the scan.
                this.ScanResults = ScanResults;

                // Set the background color for the header at the top.
                panelHeader.BackColor = ColorTable.ColorWindowFrameHeaderDefault;

                // Set the background color for the footer at the bottom.
                panelFooter.BackColor = ColorTable.ColorFooterBackDefault;

                // Set the font and text for the feature label.
                lblHeader.Font = ResourceManager.rsHeader1Font;
                // The localized header is upper-cased, so the header always appears in capitals
                // whatever the language file holds.
                lblHeader.Text = LanguageManager.rsText("ScanPost", "Header").ToUpper();

                // Set font and text for sub header
                lblSubHeader.Font = ResourceManager.rsNormalFontSmallFont;
                // A non-empty Tag1 from the scan results overrides the default localized
                // sub-header.
                if (ScanResults.Tag1.Length > 0)
                {
                    lblSubHeader.Text = ScanResults.Tag1;
                }
                else
                {
                    lblSubHeader.Text = LanguageManager.rsText("ScanPost", "SubHeader");
                }

                // Set the scan type label.
                lblScanType.Font = ResourceManager.rsNormalFontSmallFont;
                lblScanType.ForeColor = ColorTable.ColorFaceOnWhiteDefault;
                // Only Full and Quick have their own text; every other scan type value falls
                // through to the custom label.
                if (ScanResults.ScanType == Reason.rsEngine.ScanManager.ScanTypes.Full)
                {
                    lblScanType.Text = LanguageManager.rsText("ScanPost", "ScanTypeFull");
                }
                else if (ScanResults.ScanType == Reason.rsEngine.ScanManager.ScanTypes.Quick)
                {
                    lblScanType.Text = LanguageManager.rsText("ScanPost", "ScanTypeQuick");
                }
                else
                {
                    lblScanType.Text = LanguageManager.rsText("ScanPost", "ScanTypeCustom");
                }

                // Set the scanned label.
                lblScanned.Font = ResourceManager.rsNormalFontSmallFont;
                lblScanned.ForeColor = ColorTable.ColorFaceOnWhiteDefault;
                // The count is zero-padded to at least seven digits, e.g. 42 becomes "0000042",
                // while 12345678 keeps all eight digits; the result replaces the "{0}" token in
                // the localized string.
                lblScanned.Text = LanguageManager.rsText("ScanPost", "Scanned").Replace("{0}", ScanResults.ScanCount.ToString("0000000"));

                // Set the detections label.
                lblDetections.Font = ResourceManager.rsNormalFontSmallFont;
                lblDetections.ForeColor = ColorTable.ColorFaceOnWhiteDefault;
                lblDetections.Text = LanguageManager.rsText("ScanPost", "Detections").Replace("{0}", "0");

                // Set the scan time label.
                lblScanTime.Font = ResourceManager.rsNormalFontSmallFont;
                lblScanTime.ForeColor = ColorTable.ColorFaceOnWhiteDefault;

                // Built from raw tick differences, and Duration() then takes the absolute value,
                // so an end date earlier than the start still yields a positive span.
                TimeSpan elapsed = new TimeSpan(ScanResults.ScanEndDate.Ticks - ScanResults.ScanDate.Ticks);
                TimeSpan duration = elapsed.Duration();
                // Spans under one second are shown as "< 1" instead of 00:00:00.
                if (duration.TotalSeconds < 1d)
                {
                    lblScanTime.Text = LanguageManager.rsText("ScanPost", "ScanTime").Replace("{time}", "< 1");
                }
                else
                {
                    // TotalHours is truncated to a long rather than using Hours, so long scans do
                    // not wrap at a day: 93,725 seconds (26 h 2 m 5 s) shows as 26:02:05, and
                    // 3,725 seconds shows as 01:02:05.
                    lblScanTime.Text = LanguageManager.rsText("ScanPost", "ScanTime").Replace("{time}", string.Format("{0:00}:{1:00}:{2:00}", (long)duration.TotalHours, duration.Minutes, duration.Seconds));
                }

                // Set up the continue button
                cmdContinue.Font = ResourceManager.rsHeader1Font;
                cmdContinue.setButtonOK();
                // The designer creates this button disabled; enabling it here means it only
                // becomes clickable once the constructor reaches this point without error.
                cmdContinue.Enabled = true;
                cmdContinue.Text = LanguageManager.rsText("ScanPost", "Continue");

                // Show the alert if the scan gave us one
                if (ScanResults.Tag2.Length > 0)
                {
                    // The alert panel is hidden by the designer and only revealed when the scan
                    // supplies non-empty Tag2 text.
                    lblAlert.Font = ResourceManager.rsNormalFontSmallFont;
                    lblAlert.Text = ScanResults.Tag2;
                    panelAlert.Visible = true;
                }

                // Only offer the subscription when the user does not have an active one
                bool showBanner = !(SubscriptionManager.getSubscriptionStatus() == SubscriptionManager.SubscriptionStatuses.Active);

                // Build the banner text
                StringBuilder html = new StringBuilder("");
                // The banner markup is always built; only the CSS class differs, "banner" when the
                // subscription is not active and "nobanner" when it is.
                html.AppendLine("<div class=\"" + (showBanner ? "banner" : "nobanner") + "\">");
                html.AppendLine(string.Concat(new string[] { "<b>", ResourceManager.UI(15), "</b> ", LanguageManager.rsText("ScanPost", "BannerTitle"), "<br/>" }));
                html.AppendLine("<span>" + LanguageManager.rsText("ScanPost", "BannerText") + "</span>");
                html.AppendLine("</div>");

                // Set the background color for the subscription banner at the bottom.
                htmlBanner.BackColor = ColorTable.ColorFooterBackDefault;
                // The assembled markup goes through ResourceManager.FormatHTML together with the
                // face colour before the HTML label renders it.
                htmlBanner.Text = ResourceManager.FormatHTML(html.ToString(), "", ColorTable.HTMLFaceOnWhiteDefault);
                htmlBanner.Visible = true;

                // Set up the banner button
                cmdBanner.Font = ResourceManager.rsHeader1Font;
                cmdBanner.setButtonOK();
                // The button is hidden first and then given its final visibility from showBanner
                // once its text is set.
                cmdBanner.Visible = false;
                cmdBanner.Text = LanguageManager.rsText("ScanPost", "Banner");
                // Only the button depends on subscription status; the HTML banner itself stays
                // visible in both cases.
                cmdBanner.Visible = showBanner;
            }
            catch (Exception e)
            {
                // Log our error and continue
                Reason.rsEngine.LogManager.logError("UI", "ctlFeature_Scan_Post", "ctlFeature_Scan_Post", "ERROR", e);
            }
        }
        #endregion

        #region "_Destroy_"
        protected override void Dispose(bool disposing)
        {
            // base.Dispose runs in the finally block, so the base cleanup still happens even if
            // disposing the container throws.
            try
            {
                // If we are trying to dispose of the interface components, do so
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
            }
            catch (Exception e)
            {
                // Log our error and continue
                Reason.rsEngine.LogManager.logError("UI", "ctlFeature_Scan_Post", "Dispose", "ERROR", e);
            }
            finally
            {
                //Free anything else we need to
                base.Dispose(disposing);
            }
        }
        #endregion

        #region "Events" 
        /// <summary>
        /// Exit the feature and go home on click of the Home Icon
        /// </summary>
        private void HomeButton_Click(System.Object sender, System.EventArgs e)
        {
            //Show the home feature
            try
            {
                //Host the feature, hide home view
                Program.ActivateFeature(frmMain.Features.Home, null);
            }
            catch (Exception ex)
            {
                // Log our error and continue
                Reason.rsEngine.LogManager.logError("UI", "ctlFeature_Scan_Post", "Home Button Clicked", "ERROR", ex);
            }
        }

        /// <summary>
        /// Set the border along the bottom of the header
        /// </summary>
        private void panel_HeaderBorder(System.Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Paint can fire before the colour table or panel is ready; any exception is swallowed
            // so painting never fails.
            try
            {
                using (System.Drawing.Pen NewPen = new System.Drawing.Pen(ColorTable.ColorWindowFrameHeaderDefaultSeparator, 1))
                {
                    // Draws a one-pixel line across the full panel width at y = 0, the top edge of
                    // the header panel.
                    e.Graphics.DrawLine(NewPen, 0, 0, this.panelHeader.Width, 0);
                }
            }
            catch (Exception)
            {
                // We haven't full initialized, ignore the error and continue
            }
        }

        private void panelAlert_HeaderBorder(System.Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                using (System.Drawing.Pen NewPen = new System.Drawing.Pen(ColorTable.ColorSeparatorLightDefault, 1))
                {
                    // Height - 1 is the last visible row, so with the designer height of 60 the
                    // line is drawn at y = 59 along the bottom of the alert strip.
                    e.Graphics.DrawLine(NewPen, 0, this.panelAlert.Height - 1, this.panelAlert.Width, this.panelAlert.Height - 1);
                }
            }
            catch (Exception)
            {
                // We haven't full initialized, ignore the error and continue
            }
        }

        /// <summary>
        /// On click, go to the Byte Fence subscriptions page.
        /// </summary>
        private void cmdBanner_Click(System.Object sender, System.EventArgs e)
        {
            // The target URL comes from Program.GetMyWeb with the "subscription" and
            // "addl_subscription" keys and is opened in the web browser; any failure is logged
            // under the "Banner" source.
            try
            {
                // Launch the browser to the Byte Fence subscription URL
                Reason.rsEngine.Utilities.ProcessesUtils.executeProcessWebBrowser(Program.GetMyWeb("subscription", "addl_subscription"), true, true);
            }
            catch (Exception ex)
            {
                // Log our error and continue
                Reason.rsEngine.LogManager.logError("UI", "Banner", "Open Byte Fence Banner", "ERROR", ex);
            }
        }
        #endregion

        #region "Support Routines"

        /// <summary>
        /// Create all the visible elements in the feature.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelFooter = new AlraVia.GUI.BaseControls.Panel();
            this.cmdBanner = new AlraVia.GUI.BaseControls.Button();
            this.pictBanner = new AlraVia.GUI.BaseControls.PictureBox();
            this.htmlBanner = new AlraVia.GUI.HtmlRenderer.HtmlLabel();
            this.cmdContinue = new AlraVia.GUI.BaseControls.Button();
            this.lblScanned = new System.Windows.Forms.Label();
            this.lblDetections = new System.Windows.Forms.Label();
            this.lblScanTime = new System.Windows.Forms.Label();
            this.lblScanType = new System.Windows.Forms.Label();
            this.panelHeader = new AlraVia.GUI.BaseControls.Panel();
            this.pictHeader = new AlraVia.GUI.BaseControls.PictureBox();
            this.lblSubHeader = new System.Windows.Forms.Label();
            this.lblHeader = new System.Windows.Forms.Label();
            this.panelAlert = new AlraVia.GUI.BaseControls.Panel();
            this.pictureBox1 = new AlraVia.GUI.BaseControls.PictureBox();
            this.lblAlert = new System.Windows.Forms.Label();
            this.panel1 = new AlraVia.GUI.BaseControls.Panel();
            this.panelFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictBanner)).BeginInit();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictHeader)).BeginInit();
            this.panelAlert.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();

            // Footer
            //--------
            this.panelFooter.BackColor = System.Drawing.Color.FromArgb(242, 244, 243);
            this.panelFooter.Controls.Add(this.cmdBanner);
            this.panelFooter.Controls.Add(this.pictBanner);
            this.panelFooter.Controls.Add(this.htmlBanner);
            this.panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFooter.Location = new System.Drawing.Point(0, 369);
            this.panelFooter.Name = "panelFooter";
            this.panelFooter.Size = new System.Drawing.Size(780, 90);
            this.panelFooter.TabIndex = 2;

            //
            // cmdBanner
            //
            this.cmdBanner.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.cmdBanner.BackColor = System.Drawing.Color.White;
            this.cmdBanner.Location = new System.Drawing.Point(588, 27);
            this.cmdBanner.Name = "cmdBanner";
            this.cmdBanner.Size = new System.Drawing.Size(170, 34);
            this.cmdBanner.TabIndex = 10;
            this.cmdBanner.Text = "Subscribe";
            this.cmdBanner.Click += new System.EventHandler(this.cmdBanner_Click);

            //
            // pictBanner
            //
            this.pictBanner.Image = Properties.Resources.puzzlePiece;
            this.pictBanner.Location = new System.Drawing.Point(0, 0);
            this.pictBanner.Name = "clgXmarkPicture2";
            this.pictBanner.Size = new System.Drawing.Size(90, 90);
            this.pictBanner.TabIndex = 8;
            this.pictBanner.TabStop = false;

            //
            // htmlBanner
            //
            this.htmlBanner.AutoSize = false;
            this.htmlBanner.BackColor = System.Drawing.Color.FromArgb(242, 244, 243);
            this.htmlBanner.BaseStylesheet = null;
            this.htmlBanner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.htmlBanner.IsContextMenuEnabled = false;
            this.htmlBanner.IsSelectionEnabled = false;
            this.htmlBanner.Location = new System.Drawing.Point(0, 0);
            this.htmlBanner.Name = "htmlBanner";
            this.htmlBanner.Size = new System.Drawing.Size(780, 90);
            this.htmlBanner.TabIndex = 9;
            this.htmlBanner.Text = null;

            //
            // cmdContinue
            //
            this.cmdContinue.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cmdContinue.BackColor = System.Drawing.Color.White;
            this.cmdContinue.Enabled = false;
            this.cmdContinue.Location = new System.Drawing.Point(305, 299);
            this.cmdContinue.Name = "cmdContinue";
            this.cmdContinue.Size = new System.Drawing.Size(170, 34);
            this.cmdContinue.TabIndex = 5;
            this.cmdContinue.Text = "Continue";
            this.cmdContinue.Click += new System.EventHandler(this.HomeButton_Click);

            //
            //lblScanned
            //
            this.lblScanned.AutoSize = true;
            this.lblScanned.BackColor = System.Drawing.Color.Transparent;
            this.lblScanned.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScanned.ForeColor = System.Drawing.Color.FromArgb(40, 48, 46);
            this.lblScanned.Location = new System.Drawing.Point(45, 63);
            this.lblScanned.Margin = new System.Windows.Forms.Padding(0);
            this.lblScanned.Name = "lblScanned";
            this.lblScanned.Size = new System.Drawing.Size(55, 15);
            this.lblScanned.TabIndex = 10;
            this.lblScanned.Text = "Scanned:  0000000 Files";

            //
            //lblDetections
            //
            this.lblDetections.AutoSize = true;
            this.lblDetections.BackColor = System.Drawing.Color.Transparent;
            this.lblDetections.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDetections.ForeColor = System.Drawing.Color.FromArgb(40, 48, 46);
            this.lblDetections.Location = new System.Drawing.Point(45, 91);
            this.lblDetections.Margin = new System.Windows.Forms.Padding(0);
            this.lblDetections.Name = "lblDetections";
            this.lblDetections.Size = new System.Drawing.Size(57, 15);
            this.lblDetections.TabIndex = 11;
            this.lblDetections.Text = "Detections:  0 Items";

            //
            //lblScanTime
            //
            this.lblScanTime.AutoSize = true;
            this.lblScanTime.BackColor = System.Drawing.Color.Transparent;
            this.lblScanTime.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScanTime.ForeColor = System.Drawing.Color.FromArgb(40, 48, 46);
            this.lblScanTime.Location = new System.Drawing.Point(45, 119);
            this.lblScanTime.Margin = new System.Windows.Forms.Padding(0);
            this.lblScanTime.Name = "lblScanTime";
            this.lblScanTime.Size = new System.Drawing.Size(90, 15);
            this.lblScanTime.TabIndex = 12;
            this.lblScanTime.Text = "Scan Time:  24:00:00";

            //
            //lblScanType
            //
            this.lblScanType.AutoSize = true;
            this.lblScanType.BackColor = System.Drawing.Color.Transparent;
            this.lblScanType.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScanType.ForeColor = System.Drawing.Color.FromArgb(40, 48, 46);
            this.lblScanType.Location = new System.Drawing.Point(45, 35);
            this.lblScanType.Margin = new System.Windows.Forms.Padding(0);
            this.lblScanType.Name = "lblScanType";
            this.lblScanType.Size = new System.Drawing.Size(61, 15);
            this.lblScanType.TabIndex = 13;
            this.lblScanType.Text = "Scan Type:  FULL";

            //Header
            //--------
            this.panelHeader.BackColor = System.Drawing.Color.FromArgb(41, 45, 49);
            this.panelHeader.Controls.Add(this.pictHeader);
            this.panelHeader.Controls.Add(this.lblSubHeader);
            this.panelHeader.Controls.Add(this.lblHeader);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(780, 68);
            this.panelHeader.TabIndex = 18;
            this.panelHeader.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_HeaderBorder);

            //Small fav icon shown in title bar
            this.pictHeader.Image = Properties.Resources.favIcon13;
            this.pictHeader.Location = new System.Drawing.Point(23, 15);
            this.pictHeader.Name = "pictHeader";
            this.pictHeader.Size = new System.Drawing.Size(17, 15);
            this.pictHeader.TabIndex = 2;
            this.pictHeader.TabStop = false;

            // Set label for header (such as "ADS aug mode")
            this.lblSubHeader.AutoEllipsis = true;
            this.lblSubHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblSubHeader.ForeColor = System.Drawing.Color.FromArgb(187, 187, 187);
            this.lblSubHeader.Location = new System.Drawing.Point(20, 36);
            this.lblSubHeader.Name = "lblSubHeader";
            this.lblSubHeader.Size = new System.Drawing.Size(747, 13);
            this.lblSubHeader.TabIndex = 1;
            this.lblSubHeader.Text = "Scan results";

            // Set label for main text (such as "ADS - FEATURE NAME")
            this.lblHeader.AutoSize = true;
            this.lblHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblHeader.ForeColor = System.Drawing.Color.White;
            this.lblHeader.Location = new System.Drawing.Point(45, 16);
            this.lblHeader.Name = "uiHeaderLabel";
            this.lblHeader.Size = new System.Drawing.Size(191, 13);
            this.lblHeader.TabIndex = 0;
            this.lblHeader.Text = "SCAN COMPLETE";

            // Alert label
            this.panelAlert.BackColor = System.Drawing.Color.FromArgb(242, 255, 249);
            this.panelAlert.Controls.Add(this.pictureBox1);
            this.panelAlert.Controls.Add(this.lblAlert);
            this.panelAlert.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAlert.Location = new System.Drawing.Point(0, 68);
            this.panelAlert.Name = "panelAlert";
            this.panelAlert.Size = new System.Drawing.Size(780, 60);
            this.panelAlert.TabIndex = 19;
            this.panelAlert.Visible = false;
            this.panelAlert.Paint += new System.Windows.Forms.PaintEventHandler(this.panelAlert_HeaderBorder);

            // Alert Image
            this.pictureBox1.Image = Properties.Resources.check_icon;
            this.pictureBox1.Location = new System.Drawing.Point(16, 22);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(19, 18);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;

            //
            //Alert Label
            //
            this.lblAlert.BackColor = System.Drawing.Color.Transparent;
            this.lblAlert.ForeColor = System.Drawing.Color.FromArgb(2, 204, 131);
            this.lblAlert.Location = new System.Drawing.Point(45, 5);
            this.lblAlert.Name = "lblAlert";
            this.lblAlert.Size = new System.Drawing.Size(725, 51);
            this.lblAlert.TabIndex = 0;
            this.lblAlert.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // Info Panels
            //--------
            this.panel1.Controls.Add(this.lblScanType);
            this.panel1.Controls.Add(this.lblScanned);
            this.panel1.Controls.Add(this.lblDetections);
            this.panel1.Controls.Add(this.lblScanTime);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 128);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(780, 149);
            this.panel1.TabIndex = 20;

            // Adjust the usercontrol self
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.cmdContinue);
            this.Controls.Add(this.panelAlert);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.panelFooter);
            this.Name = "ctlFeature_Scan_Post";
            this.Size = new System.Drawing.Size(780, 459);

            // Stop updating Interface
            this.panelFooter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictBanner)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictHeader)).EndInit();
            this.panelAlert.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
