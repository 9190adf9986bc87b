/*
 * Shows scan results in a WinForms user control and keeps a set of detections marked for removal.
 * Additions, resets and counts go through Control.Invoke, so scanner threads can call them. When a
 * scan completes, the columns are rebuilt and the detections go either to the restore-point list
 * or to the general results list, depending on ActiveScanExecutedWithRestorePoint. Clicks on
 * either list toggle item names in ScanResultsPendingRemoval, and btnTake_Click hands that set to
 * Scanner for removal. The refresh methods rebuild listScanResults from
 * Scanner.ScanDetectionObjects and swap which of scrollScanList and listScanResults is visible.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Reason.rsEngine.Utilities.WebBrowserUtils;
using Reason.rsEngine.ScanManager;

using AlraVia.Managers;
using ByteFence.Dialogs;
using AlraVia.GUI;

namespace AlraVia.Features
{
    internal partial class ctlFeature_Scan_Results : UserControl
    {
        /// <summary>
        /// Invoke runs the add synchronously on the thread that owns listScanResults and blocks
        /// until it finishes, so a scanner thread can call this directly.
        /// </summary>
        private void AddScanResult(ScanDetectionObject detectionObject)
        {
            listScanResults.Invoke((MethodInvoker)(() => listScanResults.Items.Add(detectionObject.ScanDetectionListViewItem)));
        }

        /// <summary>
        /// Marshals the add to listRestorePointResults in the same blocking way as AddScanResult.
        /// </summary>
        private void AddRestorePointScanResult(ScanDetectionObject detectionObject)
        {
            listRestorePointResults.Invoke((MethodInvoker)(() => listRestorePointResults.Items.Add(detectionObject.ScanDetectionListViewItem)));
        }

        /// <summary>
        /// Each Invoke is synchronous, so the clear and both list replacements happen in this
        /// order. The pending-removal set is emptied too, which is why Refresh_Scan_Results_List
        /// saves and restores it around this call.
        /// </summary>
        private void ResetListScanResults()
        {
            listScanResults.Invoke((MethodInvoker)(() => listScanResults.Items.Clear()));
            listScanResults.Invoke((MethodInvoker)(() => ScanResults = new List<ListViewItem>()));
            listScanResults.Invoke((MethodInvoker)(() => ScanResultsPendingRemoval = new List<String>()));
        }

        /// <summary>
        /// Unlike ResetListScanResults, this leaves ScanResultsPendingRemoval untouched, so removal
        /// marks on the general list survive a restore-point rebuild.
        /// </summary>
        private void ResetRestorePointListScanResults()
        {
            listScanResults.Invoke((MethodInvoker)(() => listRestorePointResults.Items.Clear()));
            listScanResults.Invoke((MethodInvoker)(() => RestorePointResults = new List<ListViewItem>()));
        }

        /// <summary>
        /// Appends one record per RemovalHistory entry, holding its timestamp and the pipe record
        /// separator, then formats the text as HTML on the UI thread. With an empty history the
        /// text is empty, but htmlTFN is still made visible.
        /// </summary>
        private void AddScanHistory()
        {
            StringBuilder sb = new StringBuilder();

            foreach (RemovalObject removal in RemovalHistory)
            {
                sb.Append(String.Format("Removal {0}//{1}///", removal.TimeStamp,
                    ResourceManager.PipeTextRecordSeparator));
            }

            listScanHistory.Invoke((MethodInvoker)(() =>
            {
                htmlTFN.Text = ResourceManager.GetFormattedHTML(sb.ToString(), "", ColorTable.HTMLFaceOnWhiteMedium);
                htmlTFN.Visible = true;
            }));
        }

        /// <summary>
        /// Signature used to re-enter AddScanDetectionDescription through Invoke.
        /// </summary>
        private delegate void ScanDetectionDescriptionHandler(String description);

        private void AddScanDetectionDescription(String description)
        {
            // Off the UI thread, the method queues itself through the user control's Invoke and
            // waits. The else branch then runs on the UI thread.
            if (htmlScanResults.InvokeRequired)
            {
                ScanDetectionDescriptionHandler d = new ScanDetectionDescriptionHandler(AddScanDetectionDescription);
                Invoke(d, new object[] { description });
            }
            else
            {
                htmlScanResults.Text = description;
                htmlScanResults.Visible = true;
            }
        }

        private void AddRestorePointScanDetectionDescription(String description)
        {
            // The text and the visibility are set by two separate blocking Invokes, text first.
            lblRestorePointHelp.Invoke((MethodInvoker)(() => lblRestorePointHelp.Text = description));
            lblRestorePointHelp.Invoke((MethodInvoker)(() => lblRestorePointHelp.Visible = true));
        }

        /// <summary>
        /// Counts listScanResults items whose Name is not pending removal, ignoring the checkbox.
        /// Invoke blocks, so count is final before it is returned. Example: 5 items with 2 pending
        /// gives 3.
        /// </summary>
        private Int32 TotalScanDetections()
        {
            int count = 0;

            listScanResults.Invoke((MethodInvoker)(() =>
            {
                foreach (ListViewItem Checked in listScanResults.Items)
                {
                    if (ScanResultsPendingRemoval.Contains(Checked.Name))
                        continue;

                    count++;
                }
            }));

            return count;
        }

        /// <summary>
        /// Counts only checked items that are not pending. The mouse handler checks an item when it
        /// marks it, so a marked item is excluded here. Example: 5 items, 3 checked, 1 of them
        /// pending, gives 2.
        /// </summary>
        private Int32 TotalScanDetectionsSelected()
        {
            int count = 0;

            listScanResults.Invoke((MethodInvoker)(() =>
            {
                foreach (ListViewItem Checked in listScanResults.Items)
                {
                    if (!Checked.Checked)
                        continue;

                    if (ScanResultsPendingRemoval.Contains(Checked.Name))
                        continue;

                    count++;
                }
            }));

            return count;
        }

        /// <summary>
        /// Signature used to re-enter ScanCompleted on the UI thread.
        /// </summary>
        private delegate void ScanCompletedHandler(Object sender, CompletedEventArgs e);

        private void ScanCompleted(Object sender, CompletedEventArgs e)
        {
            // The completion event may arrive on a scanner thread, so the whole handler is
            // re-queued onto the control's thread and the else branch does the work there.
            if (listScanResults.InvokeRequired)
            {
                ScanCompletedHandler d = new ScanCompletedHandler(ScanCompleted);
                Invoke(d, new object[] { sender, e });
            }
            else
            {
                // Resets the main form's scan icon and tooltip to not running, but only when a
                // main form exists.
                if (Program.MainForm != null)
                {
                    Program.MainForm.pctScan.Image = Program.MainForm.GetScanIconfromEnum(enuAVScanStatus.Not_Running);
                    Program.MainForm.Tooltip.SetToolTip(Program.MainForm.pctScan, Scanner.GetScanTypeAsString(enuScanStatus.Scan_Not_Running));
                }

                // Copies the event's detections into a new list that the filters below query.
                List<ScanDetectionObject> scanDetectionObjects = new List<ScanDetectionObject>(e.ScanDetectionObjects);

                bool restorepoint = false;
                // Reading and clearing the flag together means only this one completion takes the
                // restore-point path.
                if (ActiveScanExecutedWithRestorePoint)
                {
                    restorepoint = true;
                    ActiveScanExecutedWithRestorePoint = false;

                    // Already on the UI thread here, so Invoke runs the delegate directly. The
                    // name column gets the list width minus 200; for a 600-pixel list it is 400
                    // wide.
                    listActiveScan.Invoke((MethodInvoker)(() =>
                    {
                        listActiveScan.Columns.Clear();

                        listActiveScan.Columns.Add(ResourceManager.GetString("txtTools.Select.Text"), 75, HorizontalAlignment.Right);
                        listActiveScan.Columns.Add(ResourceManager.GetString("txtScan.DetectionName.Text"), listActiveScan.Size.Width - 200, HorizontalAlignment.Left);
                        listActiveScan.Columns.Add(ResourceManager.GetString("txtTools.Status.Text"), 75, HorizontalAlignment.Left);
                        listActiveScan.Columns.Add(ResourceManager.GetString("txtTools.Details.Text"), 75, HorizontalAlignment.Left);
                    }));
                }

                listScanResults.Invoke((MethodInvoker)(() =>
                {
                    listScanResults.Columns.Clear();

                    listScanResults.Columns.Add(ResourceManager.GetString("txtTools.Select.Text"), 75, HorizontalAlignment.Right);
                    listScanResults.Columns.Add(ResourceManager.GetString("txtScan.DetectionName.Text"), listScanResults.Size.Width - 200, HorizontalAlignment.Left);
                    listScanResults.Columns.Add(ResourceManager.GetString("txtTools.Status.Text"), 75, HorizontalAlignment.Left);
                    listScanResults.Columns.Add(ResourceManager.GetString("txtTools.Details.Text"), 75, HorizontalAlignment.Left);
                }));

                if (!restorepoint)
                {
                    #region Check For Found Hijacked Web Browsers
                    // Keeps detections with a type object in the Malare category whose type ID,
                    // cast to enuMalCat, is Hijacker and, cast to enuMalCanClean, is CanClean.
                    // Each match's DetectionTypeDifficulty is cast to WebBrowsers, and duplicates
                    // are dropped.
                    List<WebBrowsers> HijackedWebBrowsers = scanDetectionObjects
                        .Where(o => o.DetectionTypeObject != null && o.DetectionTypeObject.DetectionTypeCategory.Equals(enuDetectionCategory.Malare) && ((enuMalCat)o.DetectionTypeObject.DetectionTypeRelation.DetectionTypeID).Equals(enuMalCat.Hijacker) && ((enuMalCanClean)o.DetectionTypeObject.DetectionTypeRelation.DetectionTypeID).Equals(enuMalCanClean.CanClean))
                        .Select(o => (WebBrowsers)o.DetectionTypeObject.DetectionTypeRelation.DetectionTypeDifficulty)
                        .Distinct().ToList();

                    #region Reset Browser Implementation

                    // Only runs when some Malare detection has a BadCookie ID. IE is added and the
                    // list deduplicated again, and the user picks browsers in BrowserSelection.
                    // Both parts of the returned tuple build a provider that BrowserManager
                    // registers for reset on restart.
                    if (scanDetectionObjects.Where(o => o.DetectionTypeObject != null && o.DetectionTypeObject.DetectionTypeCategory.Equals(enuDetectionCategory.Malare) && ((enuMalCat)o.DetectionTypeObject.DetectionTypeRelation.DetectionTypeID).Equals(enuMalCat.BadCookie)).Any())
                    {
                        HijackedWebBrowsers.Add(WebBrowsers.IE);
                        HijackedWebBrowsers = HijackedWebBrowsers.Distinct().ToList();

                        var DialogResult = BrowserSelection.DialogReturnTypeProvider(HijackedWebBrowsers, false, @"This browser has had multiple issues relating to cookies found. Would you like this browser to be automatically reset upon restart?");

                        BrowserManager.ResetBrowserProviders ResetBrowserProvider = new BrowserManager.ResetBrowserProviders(DialogResult.Item1, DialogResult.Item2);

                        BrowserManager.AddResetOnRestart(ResetBrowserProvider);
                    }

                    #endregion

                    // Takes the complement of the hijacker filter among detections that have a
                    // type object. Detections with a null DetectionTypeObject land in neither
                    // list, while BadCookie detections stay in this one.
                    List<ScanDetectionObject> GeneralScanResultsList = scanDetectionObjects.Where(o => o.DetectionTypeObject != null && !(o.DetectionTypeObject.DetectionTypeCategory.Equals(enuDetectionCategory.Malare) && ((enuMalCat)o.DetectionTypeObject.DetectionTypeRelation.DetectionTypeID).Equals(enuMalCat.Hijacker) && ((enuMalCanClean)o.DetectionTypeObject.DetectionTypeRelation.DetectionTypeID).Equals(enuMalCanClean.CanClean))).ToList();
                    #endregion
                    #region General Scan Results
                    if (GeneralScanResultsList.Count() > 0)
                    {
                        foreach (ScanDetectionObject l in GeneralScanResultsList)
                            AddScanResult(l);

                        // The message is the resource text with e.ScanTotalTime appended directly.
                        AddScanDetectionDescription(ResourceManager.GetString("txtScan.Infections.Text") + e.ScanTotalTime);
                    }
                    else
                    {
                        AddScanDetectionDescription(ResourceManager.GetString("txtScan.NoInfections.Text") + e.ScanTotalTime);
                    }
                    #endregion
                }
                else
                {
                    // Called directly because the handler is already on the UI thread.
                    listActiveScan.Items.Clear();

                    ResetRestorePointListScanResults();

                    foreach (ScanDetectionObject scanDetectionObject in scanDetectionObjects)
                    {
                        AddRestorePointScanResult(scanDetectionObject);
                    }

                    AddRestorePointScanDetectionDescription(ResourceManager.GetString("txtScan.RestorePoint.Text"));
                }
            }
        }

        private void btnTake_Click(object sender, EventArgs e)
        {
            // With nothing marked, the user gets an alert and no removal is attempted.
            if (ScanResultsPendingRemoval.Count == 0)
            {
                DialogManager.BasicAlert(ResourceManager.GetString("txtScan.NothingSelectedToRemove.Text"), ResourceManager.GetString("txtScan.ErrorNothingSelectedToRemove.Text"), Parent);
                return;
            }

            int selected = 0;
            // Counts only marked names that still have an item in listScanResults, so this can be
            // lower than ScanResultsPendingRemoval.Count.
            foreach (ListViewItem Checked in listScanResults.Items)
            {
                if (!ScanResultsPendingRemoval.Contains(Checked.Name))
                    continue;

                selected++;
            }

            // The confirmation shows that count and is owned by the great-grandparent container.
            // Any answer other than Yes aborts.
            if (DialogManager.DialogResult(String.Format(ResourceManager.GetString("txtScan.InfectionsSelected.Text"), selected)
                , ResourceManager.GetString("txtScan.AreYouSureYouWantToContinue.Text")
                    , ResourceManager.GetString("txtScan.ContinueRemoval.Text")
                    , ResourceManager.GetString("txtScan.CancelRemoval.Text")
                    , Parent.Parent.Parent) != DialogResult.Yes)
                return;

            // Clearing the flag keeps a completion that follows from being routed to the
            // restore-point list.
            ActiveScanExecutedWithRestorePoint = false;

            // The whole pending set is passed, including names with no visible item.
            Scanner.RemoveScanDetectionObjects(ScanResultsPendingRemoval, false);
        }

        internal void Refresh_Scan_Results_List()
        {
            // ResetListScanResults replaces the set with an empty list, so the old reference is
            // kept and put back to preserve the user's marks.
            var pendingRemoval = ScanResultsPendingRemoval;
            ResetListScanResults();
            ScanResultsPendingRemoval = pendingRemoval;

            // scrollScanList stays shown unless Scanner reports that object removal has completed.
            scrollScanList.Visible = true;
            listScanResults.Visible = false;

            foreach (ScanDetectionObject scanDetectionObject in Scanner.ScanDetectionObjects)
            {
                AddScanResult(scanDetectionObject);
            }

            if (Scanner.CompletedObjectRemoval) 
            {
                foreach (var l in listScanResults.Items)
                {
                    if (l is ListViewItem)
                    {
                        ListViewItem z = (ListViewItem)l;
                        // Only items whose text starts with "* " are restyled. Those that are
                        // pending are drawn grey with strikeout.
                        if (!z.Text.StartsWith("* "))
                            continue;

                        if (ScanResultsPendingRemoval.Contains(z.Name))
                        { z.ForeColor = System.Drawing.SystemColors.GrayText; z.Font = new Font(Font, FontStyle.Strikeout); }

                    }
                }

                scrollScanList.Visible = false;
                listScanResults.Visible = true;
            }

            // The label shows the selected count first, then the total count.
            viewList.Text = String.Format(ResourceManager.GetString("txtScan.ViewList.Text"), TotalScanDetectionsSelected(), TotalScanDetections());
        }

        internal void Refresh_Active_Scan_Results()
        {
            // During a scan, scrollScanList is shown and each queued ScanResults item moves into
            // listActiveScan with its status column set to Done. It returns before the count label
            // is updated.
            if (Scanner.ScanInProgress == enuScanStatus.Scan_In_Progress)
            {
                ActiveScanResults(true);

                // ToList iterates over a copy, because Remove changes ScanResults inside the loop.
                foreach (ListViewItem scanresultitem in ScanResults.ToList())
                {
                    scanresultitem.SubItems[2].Text = ResourceManager.GetString("txtTools.Done.Text");
                    listActiveScan.Items.Add(scanresultitem);
                    ScanResults.Remove(scanresultitem);
                }

                return;
            }

            if (listScanResults.Visible)
            {
                // When listScanResults is already visible, this only makes sure scrollScanList is
                // hidden, without rebuilding.
                ActiveScanResults(false);
            }
            else
            {
                // Unlike Refresh_Scan_Results_List, this rebuild discards the removal marks.
                ResetListScanResults();

                scrollScanList.Visible = false;
                listScanResults.Visible = true;

                foreach (ScanDetectionObject scanDetectionObject in Scanner.ScanDetectionObjects)
                {
                    AddScanResult(scanDetectionObject);
                }
            }

            viewList.Text = String.Format(ResourceManager.GetString("txtScan.ViewList.Text"), TotalScanDetectionsSelected(), TotalScanDetections());
        }

        /// <summary>
        /// True shows scrollScanList and false shows listScanResults, so exactly one of the two is
        /// visible.
        /// </summary>
        private void ActiveScanResults(bool listbool)
        {
            scrollScanList.Visible = listbool;
            listScanResults.Visible = !listbool;
        }

        private void listScanResults_MouseClick(object sender, MouseEventArgs e)
        {
            ListViewItem eItem = listScanResults.GetItemAt(e.X, e.Y);

            if (eItem == null)
                return;

            // Clicks less than 20 pixels from the left edge toggle the removal mark. Unmarking
            // restores black regular text, and marking checks the item and greys it with
            // strikeout.
            if (e.X < 20)
            {
                if (ScanResultsPendingRemoval.Contains(eItem.Name))
                {
                    eItem.Checked = false;
                    eItem.ForeColor = Color.Black;
                    eItem.Font = new Font(Font, FontStyle.Regular);
                    ScanResultsPendingRemoval.Remove(eItem.Name);
                }
                else
                {
                    eItem.Checked = true;
                    eItem.ForeColor = SystemColors.GrayText;
                    eItem.Font = new Font(Font, FontStyle.Strikeout);

                    ScanResultsPendingRemoval.Add(eItem.Name);
                }
            }
            else
            {
                // A click anywhere else passes the item's name to Scanner.GetHiddenScanDetection
                // and leaves the marks unchanged.
                Scanner.GetHiddenScanDetection(eItem.Name);
            }


            // The rebuild reapplies the styling from the pending set, so the set is the record of
            // marks, not the item's own look.
            Refresh_Scan_Results_List();

            viewList.Text = String.Format(ResourceManager.GetString("txtScan.ViewList.Text"), TotalScanDetectionsSelected(), TotalScanDetections());
        }

        private void scrollScanList_MouseClick(object sender, MouseEventArgs e)
        {
            // HitTest returns no item when the click falls outside every row, and the handler then
            // does nothing.
            ListViewHitTestInfo eItem = scrollScanList.HitTest(e.X, e.Y);

            if (eItem.Item == null)
                return;

            if (ScanResultsPendingRemoval.Contains(eItem.Item.Name))
            {
                // The list view's hosted Label controls carry the item name in Tag. Each such
                // label is unmarked and set back to black regular text.
                foreach (Control a in eItem.Item.ListView.Controls)
                {
                    if (!(a is Label) || a.Tag != eItem.Item.Name)
                        continue;

                    ScanResultsPendingRemoval.Remove(a.Tag.ToString());
                    a.ForeColor = Color.Black;

                    Font myFont = new Font(Font, FontStyle.Regular);
                    a.Font = myFont;
                }
            }
            else
            {
                // The same label lookup in the marking direction adds the name and greys the label
                // with strikeout.
                foreach (Control a in eItem.Item.ListView.Controls)
                {
                    if (!(a is Label) || a.Tag != eItem.Item.Name)
                        continue;

                    ScanResultsPendingRemoval.Add(a.Tag.ToString());
                    a.ForeColor = SystemColors.GrayText;

                    Font myFont = new Font(Font, FontStyle.Strikeout);
                    a.Font = myFont;
                }

            }
            Refresh_Scan_Results_List();

            viewList.Text = String.Format(ResourceManager.GetString("txtScan.ViewList.Text"), TotalScanDetectionsSelected(), TotalScanDetections());
        }

        private void scrollScanList_MouseMove(object sender, MouseEventArgs e)
        {
            // The tooltip is cleared first, so moving onto empty space leaves no stale hint.
            ListViewHitTestInfo eItem = scrollScanList.HitTest(e.X, e.Y);

            Toolgersaurus.SetToolTip(scrollScanList, null);

            if (eItem.Location == ListViewHitTestLocations.None)
                return;

            // The first column offers the removal hint, and any other column offers the
            // information hint.
            if (eItem.SubItem == eItem.Item.SubItems[0])
                Toolgersaurus.SetToolTip(scrollScanList, ResourceManager.GetString("txtScan.TooltipInfectionItemRemoval.Text"));
            else
                Toolgersaurus.SetToolTip(scrollScanList, ResourceManager.GetString("txtScan.TooltipInfectionItemInformation.Text"));
        }

        private void listActiveScan_ColumnReordered(Object sender, ColumnReorderedEventArgs e)
        {
            // Cancelling any move to or from position 0 keeps the select column first. This keeps the
            // 20-pixel click area over it.
            if (e.NewDisplayIndex == 0 || e.OldDisplayIndex == 0)
                e.Cancel = true;
        }

        /// <summary>
        /// Applies the same rule to listScanResults, whose click handler treats X below 20 as the
        /// mark toggle.
        /// </summary>
        private void listScanResults_ColumnReordered(Object sender, ColumnReorderedEventArgs e)
        {
            if (e.NewDisplayIndex == 0 || e.OldDisplayIndex == 0)
                e.Cancel = true;
        }

    }
}
