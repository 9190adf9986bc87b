/*
 * Handles painting and clicks for the home screen control: an alert link whose Tag picks an
 * action, paint handlers for the footer and separators, and a custom-drawn round scan button. The
 * scan button's hover and press state lives in the scanbuttonhovered and scanbuttondown fields.
 * The mouse handlers set those fields and call Refresh so that ScanButton_Paint redraws with
 * matching colors. Navigation goes through frmMain.LoadFeature, and status refresh runs only once
 * the loaded flag is set. Paint handlers swallow exceptions, so a drawing failure never leaves the
 * paint event.
 */
using AlraVia.GUI;
using System;
using Reason.garraRen;
using System.Windows.Forms;
using Reason.rsEngine;
using System.Drawing;
using Reason;

namespace AlraVia.Features
{
    internal partial class ctlFeature_Home : UserControl
    {
        /// <summary>
        /// Chooses an action from the text of lnkAlert1.Tag. The literal "X" only hides the alert
        /// panel, and each other branch compares the Tag against a string from VaIJlV3URr. A Tag
        /// that matches none of them does nothing.
        /// </summary>
        private void lnkAlert1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // A null Tag skips every branch, which keeps ToString from being called on null.
                if (lnkAlert1.Tag != null)
                {
                    if (lnkAlert1.Tag.ToString() == "X")
                    {
                        panelAlert1.Visible = false;
                    }
                    else if (lnkAlert1.Tag.ToString() == X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20098))
                    {
                        frmMain.LoadFeature(frmMain.Features.Scan, null);
                    }
                    else if (lnkAlert1.Tag.ToString() == X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20110))
                    {
                        // Calls EnableMonitoring with false, false and an empty string, then hides
                        // the alert panel as the "X" branch does.
                        ScanSettings.EnableMonitoring(false, false, "");
                        this.panelAlert1.Visible = false;
                    }
                    else if (lnkAlert1.Tag.ToString() == X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20142))
                    {
                        frmMain.LoadFeature(frmMain.Features.Settings_Protection, null);
                    }
                    else if (lnkAlert1.Tag.ToString() == X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20164))
                    {
                        frmMain.LoadFeature(frmMain.Features.Settings_Connections, null);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception from the Tag checks or from navigation is passed to LogError along
                // with the caught exception, instead of escaping the click event.
                LogError(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(14532), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20178), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), exception);
            }
        }

        private void InitializeView()
        {
            // The theme is applied before UpdateStatus runs, so status is drawn with the current
            // theme.
            this.ApplyTheme();
            this.UpdateStatus();
        }

        private void HandleLayoutRefresh()
        {
            this.UpdateLayout();
        }

        private void HandleScalingChanged(int value)
        {
            // Layout is recomputed only when the scaling factor is positive. A zero or negative
            // factor leaves the layout as it is.
            if (ThemeTable.DisplayScalingFactor > 0)
            {
                this.UpdateLayout();
            }
        }

        private void HandleSizeRefresh()
        {
            this.UpdateLayout();
        }

        private void RefreshStatus()
        {
            try
            {
                // Until loaded is true, neither status nor alerts are updated. Any exception is
                // dropped, so a failure inside UpdateStatus also skips UpdateAlerts.
                if (this.loaded)
                {
                    this.UpdateStatus();
                    this.UpdateAlerts();
                }
            }
            catch
            {
            }
        }

        private void panelFooter_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                SolidBrush solidBrush = new SolidBrush(ColorTable.ColorFooterBackDefault);
                try
                {
                    // Fills a band that starts 77 px down and is 90 px tall, across the footer's
                    // full width. For a footer 100 px tall, only y 77 to 100 shows and the rest is
                    // clipped.
                    e.Graphics.FillRectangle(solidBrush, new Rectangle(0, 77, this.panelFooter.Width, 90));
                }
                finally
                {
                    // The finally disposes the brush even when FillRectangle throws, and the outer
                    // catch then discards the exception.
                    if (solidBrush != null)
                    {
                        ((IDisposable)solidBrush).Dispose();
                    }
                }
            }
            catch
            {
            }
        }

        private void panelLicense_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Pen pen = new Pen(ColorTable.ColorSeparatorLightDefault, 1f);
                try
                {
                    // Height - 1 places the 1 px line on the last visible row, because a line at
                    // Height would fall outside the panel. For a panel 60 px tall, the line sits
                    // at y 59.
                    e.Graphics.DrawLine(pen, 0, this.panelLicense.Height - 1, this.panelLicense.Width, this.panelLicense.Height - 1);
                }
                finally
                {
                    if (pen != null)
                    {
                        ((IDisposable)pen).Dispose();
                    }
                }
            }
            catch
            {
            }
        }

        private void panelScanProgress_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Pen pen = new Pen(ColorTable.ColorSeparatorLightDefault, 1f);
                try
                {
                    e.Graphics.DrawLine(pen, 0, this.panelScanProgress.Height - 1, this.panelScanProgress.Width, this.panelScanProgress.Height - 1);
                }
                finally
                {
                    if (pen != null)
                    {
                        ((IDisposable)pen).Dispose();
                    }
                }
            }
            catch
            {
            }
        }

        private void panelProtection_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Pen pen = new Pen(ColorTable.ColorSeparatorLightDefault, 1f);
                try
                {
                    e.Graphics.DrawLine(pen, 0, this.panelProtection.Height - 1, this.panelProtection.Width, this.panelProtection.Height - 1);
                }
                finally
                {
                    if (pen != null)
                    {
                        ((IDisposable)pen).Dispose();
                    }
                }
            }
            catch
            {
            }
        }

        private void panelProtectionBottom_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Pen pen = new Pen(ColorTable.ColorSeparatorLightDefault, 1f);
                try
                {
                    // The line's coordinates come from panelProtection's size, not from the
                    // sender's size.
                    e.Graphics.DrawLine(pen, 0, this.panelProtection.Height - 1, this.panelProtection.Width, this.panelProtection.Height - 1);
                }
                finally
                {
                    if (pen != null)
                    {
                        ((IDisposable)pen).Dispose();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Draws the button in layers: a filled circle, then a bold title, then a second line whose
        /// text depends on IsLicensed.
        /// </summary>
        private void ScanButton_Paint(object sender, PaintEventArgs e)
        {
            float fontSize = 0f;
            try
            {
                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // Pressed beats hovered, which beats default, so a button that is both hovered and
                // held down paints with the pressed color.
                SolidBrush solidBrush = new SolidBrush(this.scanbuttondown ? ColorTable.ColorButtonOKBackPressedDefault : (this.scanbuttonhovered ? ColorTable.ColorButtonOKBackHotDefault : ColorTable.ColorButtonOKBackDefault));
                try
                {
                    // A 124 px circle offset by 13 and 10 spans x 13 to 137 and y 10 to 134 of the
                    // client area.
                    e.Graphics.FillEllipse(solidBrush, new Rectangle(ScanButton.ClientRectangle.X + 13, ScanButton.ClientRectangle.Y + 10, 124, 124));
                }
                finally
                {
                    if (solidBrush != null)
                    {
                        ((IDisposable)solidBrush).Dispose();
                    }
                }
                SolidBrush solidBrush2 = new SolidBrush(this.scanbuttondown ? ColorTable.ColorButtonOKFacePressedDefault : (this.scanbuttonhovered ? ColorTable.ColorButtonOKFaceHotDefault : ColorTable.ColorButtonOKFaceDefault));
                StringFormat stringFormat;
                try
                {
                    stringFormat = new StringFormat();
                    try
                    {
                        stringFormat.Alignment = StringAlignment.Center;
                        stringFormat.LineAlignment = StringAlignment.Center;
                        // The title is 35 px bold by default, and 30 px when the machine name
                        // equals either of the two strings below.
                        fontSize = 35f;
                        if (Environment.MachineName == X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20224) || Environment.MachineName == X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20232))
                        {
                            fontSize = 30f;
                        }
                        // The title is centered in a 40 px band from y 46 to 86, across the
                        // button's full width.
                        e.Graphics.DrawString((string)GetText(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20240), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20098)), new Font(this.Font.FontFamily, fontSize, FontStyle.Bold, GraphicsUnit.Pixel), solidBrush2, new RectangleF(0f, 46f, (float)ScanButton.ClientRectangle.Width, 40f), stringFormat);
                        // The 14 px subtitle band runs from y 83 to 103, overlapping the title
                        // band by 3 px. IsLicensed picks which text it shows.
                        if (IsLicensed())
                        {
                            e.Graphics.DrawString((string)GetText(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20388), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20468)), new Font(this.Font.FontFamily, 14f, FontStyle.Regular, GraphicsUnit.Pixel), solidBrush2, new RectangleF(0f, 83f, (float)ScanButton.ClientRectangle.Width, 20f), stringFormat);
                        }
                        else
                        {
                            e.Graphics.DrawString((string)GetText(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20304), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(20374)), new Font(this.Font.FontFamily, 14f, FontStyle.Regular, GraphicsUnit.Pixel), solidBrush2, new RectangleF(0f, 83f, (float)ScanButton.ClientRectangle.Width, 20f), stringFormat);
                        }
                    }
                    finally
                    {
                        // The nested finally blocks dispose the string format and then the face
                        // brush, in reverse order of creation, whether or not DrawString fails.
                        if (stringFormat != null)
                        {
                            ((IDisposable)stringFormat).Dispose();
                        }
                    }
                }
                finally
                {
                    if (solidBrush2 != null)
                    {
                        ((IDisposable)solidBrush2).Dispose();
                    }
                }
            }
            catch
            {
            }
        }

        private void btnScanResults_Click(object sender, EventArgs e)
        {
            frmMain.LoadFeature(frmMain.Features.ScanResults_Unhandled, null);
        }

        private void ScanButton_MouseEnter(object sender, EventArgs e)
        {
            // Only ScanButton_Paint reads these flags. Refresh repaints right away so the color
            // follows the mouse.
            this.scanbuttonhovered = true;
            this.ScanButton.Refresh();
        }

        private void ScanButton_MouseLeave(object sender, EventArgs e)
        {
            this.scanbuttonhovered = false;
            this.ScanButton.Refresh();
        }

        private void ScanButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.scanbuttondown = true;
            this.ScanButton.Refresh();
        }

        private void ScanButton_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing clears only the pressed flag, so a pointer still over the button returns
            // it to the hot color.
            this.scanbuttondown = false;
            this.ScanButton.Refresh();
        }

        private void ScanButton_Click(object sender, EventArgs e)
        {
            // A click opens the Scan feature with QuickScan, whereas the alert link opens Scan
            // with a null argument.
            frmMain.LoadFeature(frmMain.Features.Scan, ScanManager.ScanTypes.QuickScan);
        }
    }
}
