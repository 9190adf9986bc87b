/*
 * Fills the scan-results list from ScanResults.ScanDetectionObjects, one risk level at a time, and
 * reports progress through ShadowImage as it goes. Every control change goes through Invoke, so
 * the work runs on the thread that owns each control. When the list is built, the control enables
 * quarantine, checks the header box, hides the loading picture and lays itself out. In pop-up mode
 * with the IDS engine it also shows a completion panel. A missing or empty result set disposes the
 * control instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Reason.rsEngine;
using ScanManager = Reason.rsEngine.ScanManager;

namespace AlraVia.Features
{
    internal partial class ctlFeature_Scan_Results : UserControl
    {
        #region Functions

        private void FormScanDetections_Load()
        {
            try
            {
                // IsLoaded is set only at the end of a run with no uncaught exception, so a later
                // call returns at once. A run that failed partway can be tried again.
                if (this.IsLoaded || IsDisposed)
                    return;

                if (!IsDisposed)
                    listScanResults.Invoke(new MethodInvoker(listScanResults.Clear));

                if (!IsDisposed)
                    pictLoading.Invoke(new MethodInvoker(pictLoading.Hide));

                if (IsDisposed)
                    return;

                if (ScanResults.ScanDetectionObjects != null && ScanResults.ScanDetectionObjects.Count > 0)
                {
                    ShadowImage(5);
                    // Only IDS engine scans hide handled detections. Every other scan type lists
                    // handled and active objects alike.
                    ShowHandledDetections = ScanResults.ScanType != ScanManager.ScanTypes.IDS_Engine;

                    var ItemCount = ScanResults.ScanDetectionObjects.Count;
                    var CountProgress = 0;

                    this.ShadowImage(10);

                    // The order of this list decides the order of rows: malware first, safe
                    // objects last. An object whose Risk is not one of these five is never listed
                    // and never counted toward progress.
                    foreach (var risk in new List<ScanObject.Risks> { ScanObject.Risks.Malware, ScanObject.Risks.grayware, ScanObject.Risks.Cookies, ScanObject.Risks.Infectable, ScanObject.Risks.Safe })
                    {
                        // An InvalidOperationException below silently drops the rest of the
                        // current risk group, and the loop goes on to the next risk.
                        try
                        {
                            if (IsDisposed)
                                break;

                            foreach (var fileObject in ScanResults.ScanDetectionObjects.Where(x => x.Risk == risk))
                            {
                                try
                                {
                                    // Every object is counted before the active-threat filter
                                    // runs. Progress still reaches 99 when rows are skipped.
                                    CountProgress += 1;

                                    var CurValue = 0;

                                    if (ItemCount > 0 && CountProgress > 0)
                                        CurValue = Convert.ToInt32((float)(CountProgress) / (float)(ItemCount) * 99);

                                    ShadowImage(CurValue);

                                    Thread.Sleep(5);

                                    // With handled detections hidden, an object that
                                    // IsActiveThreat(true) rejects gets no row.
                                    if (!ShowHandledDetections && !fileObject.IsActiveThreat(true))
                                        continue;

                                    // An empty detection name is shown as "No Name". A null name
                                    // would throw, and the per-item catch would skip the object.
                                    var DetectionName = fileObject.DetectionName.Length > 0 ? fileObject.DetectionName : "No Name";

                                    var ObjectGroup = GetDescription(fileObject.Risk);

                                    var DetailText = fileObject.DetectionObjectPath;

                                    if (fileObject.ObjectType == ScanManager.ScanDetectionObject.ObjectTypes.File)
                                    {
                                        // File paths may hold environment variables such as
                                        // %SystemRoot%. These are expanded so the row shows the
                                        // real path.
                                        DetailText = Environment.ExpandEnvironmentVariables(DetailText);
                                    }
                                    else if (fileObject.ObjectType == ScanManager.ScanDetectionObject.ObjectTypes.Browser)
                                    {
                                        var ObjectEntry = (ScanManager.ScanDetectionObject.DetectionBrowserObject)fileObject;

                                        if (ObjectEntry != null)
                                        {
                                            // Browser details are built as "Group: name", a line
                                            // break, then "[path]". All but two named groups add
                                            // another line break. If AzureSystemCode is longer
                                            // than two characters, a hash line follows it.
                                            List<string> tLInfo = new List<string>();

                                            tLInfo.Add("Group: " + ObjectEntry.DisplayName);
                                            tLInfo.Add(Environment.NewLine);
                                            tLInfo.Add("[" + fileObject.DetectionObjectPath + "]");

                                            if (ObjectEntry.DisplayName != "Anomalous Microsoft Windows Host Process" && ObjectEntry.DisplayName != "Run Keys")
                                            {
                                                tLInfo.Add(Environment.NewLine);

                                                if (ObjectEntry.AzureSystemCode.Length > 2)
                                                    tLInfo.Add("Detection Azure Hash: " + ObjectEntry.AzureSystemCode);
                                            }

                                            DetailText = string.Concat(tLInfo);
                                        }
                                    }
                                    else if (fileObject.ObjectType == ScanManager.ScanDetectionObject.ObjectTypes.Registry)
                                    {
                                        DetailText = "[" + fileObject.DetectionObjectPath + "]";
                                    }

                                    // Malware and grayware rows start checked so they are selected
                                    // for quarantine. Cookies, infectable and safe rows start
                                    // unchecked.
                                    var Checked = fileObject.Risk == ScanObject.Risks.Malware || fileObject.Risk == ScanObject.Risks.grayware;

                                    ListViewItem oListItem = new ListViewItem();

                                    // The detection id becomes the item key. The Tag keeps the
                                    // whole detection object, so later handlers can read it back
                                    // from the row.
                                    oListItem.Name = fileObject.id;
                                    oListItem.Text = DetectionName;

                                    oListItem.SubItems.Add(ObjectGroup);
                                    oListItem.SubItems.Add(DetailText);

                                    oListItem.Tag = fileObject;
                                    oListItem.Checked = Checked;
                                    // The tooltip repeats the detail text, so long paths stay
                                    // readable when the column cuts them short.
                                    oListItem.ToolTipText = DetailText;
                                    oListItem.UseItemStyleForSubItems = true;

                                    if (!IsDisposed)
                                        listScanResults.Invoke(new MethodInvoker(delegate
                                        {
                                            listScanResults.Items.Add(oListItem);
                                        }
                                        ));

                                }
                                catch (Exception ex)
                                {
                                    // A failure on one object is reported and that object is
                                    // skipped. The rest of its risk group is still processed.
                                    SmartAssembly.Diagnostics.ExceptionGlobalHandler.HandleException("pageScan", "FormScanDetections_Load", "[2DA81AB9-5318-427A-8BE2-8A71B44E54A5]", "Scan Detection Processing", ex);
                                }
                            }
                        }
                        catch (InvalidOperationException ex) { }
                        catch (Exception ex)
                        {
                            SmartAssembly.Diagnostics.ExceptionGlobalHandler.HandleException("pageScan", MethodInfo.GetCurrentMethod().Name, "[2DA81AB9-5318-427A-8BE2-8A71B44E54A5]", "Scan Detection Processing", ex);
                        }
                    }

                    if (!IsDisposed)
                        listScanResults.Invoke(new MethodInvoker(delegate
                        {
                            listScanResults.EndUpdate();
                        }
                        ));

                    if (!IsDisposed)
                        cmdQuarantine.Invoke(new MethodInvoker(delegate
                        {
                            // Quarantine is enabled only after every risk group has been
                            // processed, so no action can start on a partial list.
                            cmdQuarantine.Enabled = true;
                        }
                        ));

                    if (!IsDisposed)
                        ckHeader.Invoke(new MethodInvoker(delegate
                        {
                            // Setting the header checkbox to true and refreshing it shows the
                            // select-all state right away.
                            ckHeader.EditValue = true;
                            ckHeader.Refresh();
                        }));

                    if (!IsDisposed)
                        pictLoading.Invoke(new MethodInvoker(delegate
                        {
                            pictLoading.Visible = false;
                        }
                        ));

                    // The completion panel appears only in pop-up mode, with the IDS engine, and
                    // when at least one object was counted.
                    if (ctlApp_MainLayoutController.IsInPopUpMode && CountProgress > 0 && FormMain.UseIDSEngine)
                        try
                        {
                            if (!IsDisposed)
                                lblCheckedCounts.Invoke(new MethodInvoker(delegate
                                {
                                    // The checked-count label is cleared so it does not show
                                    // beside the completion message.
                                    lblCheckedCounts.Text = string.Empty;
                                }
                                ));

                            System.Text.StringBuilder objectBuilder = new System.Text.StringBuilder("");
                            // The message is built to read "Scan has completed.", and a line break
                            // is added when it is placed in htmlTFN.
                            objectBuilder.Append("Scan has completed");

                            objectBuilder.Append(".");

                            if (!IsDisposed)
                                pictTFN.Invoke(new MethodInvoker(delegate
                                {
                                    pictTFN.Image = Properties.Resources._base;
                                    pictTFN.Visible = true;
                                }
                                ));

                            if (!IsDisposed)
                                htmlTFN.Invoke(new MethodInvoker(delegate
                                {
                                    htmlTFN.Text = objectBuilder.ToString() + System.Environment.NewLine;
                                }
                                ));

                            if (!IsDisposed)
                                panelSupportTFN.Invoke(new MethodInvoker(delegate
                                {
                                    panelSupportTFN.Visible = true;
                                }
                                ));
                        }
                        catch (Exception ex)
                        {
                            // A failure while showing the completion panel is reported here.
                            // Layout and the loaded flag still run afterwards.
                            SmartAssembly.Diagnostics.ExceptionGlobalHandler.HandleException("pageScan", "FormScanDetections_Load", "FormScanDetections_Load", "Scanner is completed", ex);
                        }

                    DoLayout();

                }
                else
                {
                    // With no detections there is nothing to show, so the control disposes itself.
                    // IsLoaded is still set afterwards.
                    Dispose_Explicit();
                }

                this.IsLoaded = true;
            }
            catch (Exception ex)
            {
                // Any failure outside the per-item and per-risk handlers ends up here, and in that
                // case IsLoaded stays false.
                SmartAssembly.Diagnostics.ExceptionGlobalHandler.HandleException("pageScan", "FormScanDetections_Load", "FormScanDetections_Load", "Scan Detection point processing", ex);

            }

        }


        #endregion

    }
}
