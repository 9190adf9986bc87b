/*
 * Carries out the scan results view's context menu actions, and also paints its header separators,
 * loads images for the HTML panel and turns risk levels into labels. Each menu handler acts only
 * when exactly one list row is selected and reads the ScanDetectionObject stored in that row's
 * Tag. It then opens Explorer at the item, copies text to the clipboard, or records an exclusion
 * and removes the row. The image-load handler serves local PNG files to the HTML panel, and
 * GetRiskString maps a risk level to a localized word. Most methods write caught exceptions
 * through Debug2, but the paint handlers discard them silently.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlraVia.GUI;
using TheArtOfDev.HtmlRenderer.Core.Entities;
using Reason.rsEngine;
using static Reason.rsEngine.Exclusions;
using static Reason.rsEngine.ScanManager;

namespace AlraVia.Features
{
    internal partial class ctlFeature_Scan_Results : UserControl
    {
        private void OpenLocationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (listScanResults.SelectedItems == null)
                {
                    return;
                }

                ListViewItem selectedItem;
                ScanDetectionObject sdo;
                // With zero or several rows selected the handler returns without doing anything.
                if (listScanResults.SelectedItems.Count == 1)
                {
                    selectedItem = listScanResults.SelectedItems[0];
                }
                else
                {
                    return; // We cannot open multiple locations at the same time..
                }

                if (selectedItem == null)
                {
                    return;
                }

                // The Tag is expected to hold a ScanDetectionObject; any other type throws
                // InvalidCastException, which the catch below logs.
                sdo = (ScanDetectionObject) selectedItem.Tag;

                if (sdo == null)
                {
                    return;
                }

                // Files and folders run the same Explorer command, and other object types such as
                // processes fall through and do nothing.
                if (sdo.ObjectType == ScanDetectionObject.ObjectTypes.File)
                {
                    // The /select switch opens the containing folder with the item highlighted,
                    // and the added quotes keep a path containing spaces as one argument.
                    Process.Start("explorer.exe",
                        "/select, \"" + sdo.DetectionObjectPath + "\"");
                }
                else if (sdo.ObjectType == ScanDetectionObject.ObjectTypes.Folder)
                {
                    Process.Start("explorer.exe",
                        "/select, \"" + sdo.DetectionObjectPath + "\"");
                }
            }
            catch (Exception ex)
            {
                Debug2.WriteException(ex);
            }
        }

        private void ResolveLocationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (listScanResults.SelectedItems == null)
                {
                    return;
                }

                ListViewItem selectedItem;
                ScanDetectionObject sdo;
                if (listScanResults.SelectedItems.Count == 1)
                {
                    selectedItem = listScanResults.SelectedItems[0];
                }
                else
                {
                    return; // We cannot open multiple locations at the same time..
                }

                if (selectedItem == null)
                {
                    return;
                }

                sdo = (ScanDetectionObject) selectedItem.Tag;

                if (sdo == null)
                {
                    return;
                }

                // File rows copy the full path; process rows copy Name, DisplayName and Publisher
                // joined with no separator, so "App", "App Suite" and "Vendor" become "AppApp
                // SuiteVendor". Any other type copies nothing.
                if (sdo.ObjectType == ScanDetectionObject.ObjectTypes.File)
                {
                    var fileObject = (FileObject) sdo.ScanObject;
                    // Passing true as the second argument keeps the data on the clipboard after
                    // the application exits.
                    Clipboard.SetDataObject(Path.GetFullPath(fileObject.FilePath), true);
                }
                else if (sdo.ObjectType == ScanDetectionObject.ObjectTypes.Process)
                {
                    var program = (Reason.rsEngine.ProgramsManager.Program) sdo.ScanObject;
                    Clipboard.SetDataObject(string.Concat(program.Name, program.DisplayName, program.Publisher), true);
                }
            }
            catch (Exception ex)
            {
                Debug2.WriteException(ex);
            }
        }

        private void ExcludeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (listScanResults.SelectedItems == null)
                {
                    return;
                }

                // The empty branch lets a single selection fall through; any other count returns
                // here.
                if (listScanResults.SelectedItems.Count == 1)
                {
                }
                else
                {
                    return; // We cannot open multiple locations at the same time..
                }

                var selectedItem = listScanResults.SelectedItems[0];
                if (selectedItem == null)
                {
                    return;
                }

                var sdo = (ScanDetectionObject) selectedItem.Tag;

                if (sdo == null)
                {
                    return;
                }

                // Button2 makes No the default button, so pressing Enter without reading the
                // question does not exclude the item.
                var result =
                    MessageBox.Show(Program.ofrmMain,
                        "Would you like the program to add this item to global list of false positives and package this item as an addition to the next program update so that all customers are protected from it?",
                        "Exclude object?", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2);

                if (result != DialogResult.Yes)
                {
                    return;
                }

                // The exclusion is keyed by object type and detection path, and the row is removed
                // and the count refreshed only if AddToList returns without throwing.
                Exclusions.AddToList(new Exclusion(sdo.ObjectType, sdo.DetectionObjectPath));
                listScanResults.Items.Remove(listScanResults.SelectedItems[0]);
                UpdateResultsCount();
            }
            catch (Exception ex)
            {
                Debug2.WriteException(ex);
            }
        }

        private void Panel1_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Draws a one-pixel line along the top edge, as wide as panelHeader.
                var pen = new Pen(ColorTable.ColorWindowFrameHeaderDefaultSeparator);
                e.Graphics.DrawLine(pen, 0, 0, panelHeader.Width,
                    0);

                pen.Dispose();
            }
            catch
            {
            }
        }

        private void Panel2_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Draws lines on the top and bottom pixel rows of panelListHeader. For example, a
                // 30-pixel-high panel gets lines at y 0 and y 29, because Height - 1 is the last
                // visible row.
                var SeperatorPen = new Pen(ColorTable.ColorSeparatorDefault);
                e.Graphics.DrawLine(SeperatorPen, 0, 0, panelListHeader.Width,
                    0);

                SeperatorPen.Dispose();

                var pen = new Pen(ColorTable.ColorSeparatorDefault);
                e.Graphics.DrawLine(pen, 0, panelListHeader.Height - 1, panelListHeader.Width,
                    panelListHeader.Height - 1);

                pen.Dispose();
            }
            catch
            {
            }
        }


        private void hpAdvisory_ImageLoad_1(object sender, HtmlImageLoadEventArgs e)
        {
            try
            {
                // The match is case-sensitive, so ".PNG" is not caught here. For any source that
                // does not match, Handled stays false and loading is left to the renderer.
                if (e.Src.EndsWith(".png"))
                {
                    var img = Image.FromFile(e.Src);
                    if (img != null)
                    {
                        // Setting Handled and passing the image to Callback gives the loaded image
                        // to the renderer in place of its own lookup.
                        e.Handled = true;
                        e.Callback(img);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug2.WriteException(ex);
            }
        }

        private string GetRiskString(ScanObject.Risks riskLevel)
        {
            // Starting from an empty string means an enum value that no case matches returns "".
            var str = "";
            try
            {
                switch (riskLevel)
                {
                    case ScanObject.Risks.Risky:
                        str = Language.Lang.High;
                        break;
                    case ScanObject.Risks.Suspicious:
                        str = Language.Lang.Medium;
                        break;
                    case ScanObject.Risks.VerySuspicious:
                        str = Language.Lang.VeryHigh;
                        break;
                    case ScanObject.Risks.Safe:
                    // NotSpecified shares the Safe label, so an unrated object is shown to the
                    // user as safe.
                    case ScanObject.Risks.NotSpecified:
                        str = Language.Lang.Safe;
                        break;
                }
            }
            catch (Exception ex)
            {
                Debug2.WriteException(ex);
            }

            return str;
        }
    }
}
