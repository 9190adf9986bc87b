using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using AlraVia.GUI;
using AlraVia.GUI.Utilities;
using AlraVia.Managers;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using static Reason.rsEngine.Utilities.WebBrowserUtils;

namespace AlraVia.CommonControls
{
    /// <summary>
    /// One web browser's found components: its home pages, searches, new tabs and start-up
    /// items, each with a tick box, the risky ones ticked. Load runs the scan (BrowserScan.Scan,
    /// Browser.Scan) on a worker; Remove runs the removal of the ticked ones (RemovalWorker.RemoveCheckedItems,
    /// Browser.RemovalPass) on a worker.
    /// </summary>
    internal partial class Browser : UserControl
    {
        /// <summary>
        /// The list's groups, by the names the scan files its entries under (string-table ids);
        /// their headers are the names the removal speaks of.
        /// </summary>
        internal static readonly string GroupHomepages = EncodedStrings.Get(9808);
        internal static readonly string GroupSearches = EncodedStrings.Get(9906);
        internal static readonly string GroupStartup = EncodedStrings.Get(10024);
        /// <summary>
        /// The new tabs: their own group, since the removal takes every item of the home pages'
        /// group for a home page.
        /// </summary>
        internal static readonly string GroupNewTabs = "NewTabs";

        private const int CheckBoxSize = 14;
        private const int CheckBoxLeft = 6;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblHeader;
        private GUI.BaseControls.Panel panelFooter;
        private System.Windows.Forms.Label lblCheckedDetails;
        private GUI.BaseControls.PictureBox pictLoading;
        private GUI.BaseControls.Button cmdRemove;
        private ImageList imageListView;
        private GUI.BaseControls.Panel panel1;
        private GUI.BaseControls.Panel panelList;
        private GUI.BaseControls.ListView listViewItems;

        /// <summary>While the scan runs; didload once a scan has gone through to the end.</summary>
        internal bool loading;
        internal bool didload;

        /// <summary>The start-up items found, by lower-cased file path: removing one removes all of its path.</summary>
        internal Dictionary<string, List<ASEPObject>> ASEPPathObjetcs = new Dictionary<string, List<ASEPObject>>();

        private int progress;

        /// <summary>Raised on the UI thread when a removal has finished.</summary>
        internal event EventHandler ClearFinished;

        /// <summary>The browser this control scans.</summary>
        internal WebBrowsers WebBrowser { get; set; }

        internal Browser()
        {
            InitializeComponent();
            listViewItems.Columns.Add("", 440);
            listViewItems.Columns.Add("", 100);
            listViewItems.Resize += (sender, e) => listViewItems.Columns[0].Width = Math.Max(100, listViewItems.ClientSize.Width - listViewItems.Columns[1].Width - SystemInformation.VerticalScrollBarWidth);
            listViewItems.Groups.Add(new ListViewGroup(GroupHomepages, "Homepages"));
            listViewItems.Groups.Add(new ListViewGroup(GroupSearches, "Searches"));
            listViewItems.Groups.Add(new ListViewGroup(GroupStartup, "Startup/Other"));
            listViewItems.Groups.Add(new ListViewGroup(GroupNewTabs, "New tabs"));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            DisposeContainer(this, disposing);
        }

        /// <summary>The loader's progress, 0 to 100; any thread may set it.</summary>
        internal void SetProgress(int value)
        {
            progress = Math.Max(0, Math.Min(100, value));
            if (IsDisposed || !pictLoading.IsHandleCreated)
            {
                return;
            }
            if (pictLoading.InvokeRequired)
            {
                pictLoading.BeginInvoke(new MethodInvoker(() => InvalidateControl(pictLoading)));
            }
            else
            {
                InvalidateControl(pictLoading);
            }
        }

        internal void OnClearFinished()
        {
            ClearFinished?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Starts the scan with the list, loader and button in their busy state.</summary>
        private void Browser_Load(object sender, EventArgs e)
        {
            ClearItems(GetItems(listViewItems));
            ASEPPathObjetcs.Clear();
            SetBusyState();
            BrowserScan scan = new BrowserScan();
            scan.browser = this;
            scan.ASEPs = ASEPUtils.GetBrowserASEPs();
            QueueWorkItem(new WaitCallback(scan.Scan));
        }

        private void SetBusyState()
        {
            SetEnabled(listViewItems, false);
            SetEnabled(cmdRemove, false);
            lblCheckedDetails.Visible = false;
            progress = 0;
            pictLoading.Visible = true;
        }

        /// <summary>
        /// Removes the ticked items. Where the browsers' reset is on (configuration and an ICB
        /// install) the reset dialog asks for the search provider first; its Cancel removes
        /// nothing.
        /// </summary>
        private void cmdRemove_Click(object sender, EventArgs e)
        {
            List<ListViewItem> items = new List<ListViewItem>();
            object enumerator = GetItemsEnumerator(GetItems(listViewItems));
            while (MoveNext(enumerator))
            {
                if (IsItemChecked(GetCurrent(enumerator)))
                {
                    items.Add((ListViewItem)GetCurrent(enumerator));
                }
            }
            if (GetItemListCount(items) == 0)
            {
                ShowMessage(GetParentForm(this), LanguageManager.GetString("Browser_NothingSelected", "Tick the components to remove."), GetBrowserDisplayName(WebBrowser), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, MessageBoxIcon.Information, false);
                return;
            }
            RemovalRequest state = new RemovalRequest();
            state.browser = this;
            state.resetBrowserProvider = BrowserManager.ResetBrowserProviders.None;
            if (IsConfigurationEnabled() && IsIcbMode())
            {
                state.resetBrowserProvider = ResetBrowser(GetParentForm(this), WebBrowser, "", "", true, "", false);
                if (state.resetBrowserProvider == BrowserManager.ResetBrowserProviders.Cancel)
                {
                    return;
                }
            }
            SetBusyState();
            RemovalWorker worker = new RemovalWorker();
            worker.request = state;
            worker.ListViewItems = items;
            QueueWorkItem(new WaitCallback(worker.RemoveCheckedItems));
        }

        private static Rectangle CheckBoxBounds(Rectangle row)
        {
            return new Rectangle(row.X + CheckBoxLeft, row.Y + (row.Height - CheckBoxSize) / 2, CheckBoxSize, CheckBoxSize);
        }

        private void listViewItems_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            using (SolidBrush back = new SolidBrush(GetDrawItemIndex(e) % 2 == 0 ? GetWhiteColor() : ColorTable.ColorListOddDefault))
            {
                FillRectangle(GetDrawItemGraphics(e), back, GetDrawItemBounds(e));
            }
        }

        /// <summary>
        /// The first column: a tick box (filled and ticked when the item is) and the text; the
        /// second: the risk level, in red for a high one.
        /// </summary>
        private void listViewItems_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            Graphics graphics = (Graphics)GetDrawSubItemGraphics(e);
            SetTextRenderingHint(graphics, System.Drawing.Text.TextRenderingHint.ClearTypeGridFit);
            Rectangle bounds = GetDrawSubItemBounds(e);
            ListViewItem item = (ListViewItem)GetDrawSubItemItem(e);
            Color color = GetItemForeColor(item);
            if (GetDrawSubItemColumnIndex(e) == 0)
            {
                Rectangle box = CheckBoxBounds(bounds);
                if (IsItemChecked(item))
                {
                    using (SolidBrush fill = new SolidBrush(ColorTable.ColorControlFilled))
                    {
                        FillRectangle(graphics, fill, box);
                    }
                    DrawImageInRectangle(graphics, GetListImage(), ToRectangleF(box));
                }
                else
                {
                    using (Pen border = new Pen(ColorTable.ColorControlBorderDefault))
                    {
                        DrawRectangle(graphics, border, box);
                    }
                }
                bounds = new Rectangle(box.Right + CheckBoxLeft, bounds.Y, Math.Max(0, bounds.Right - box.Right - CheckBoxLeft), bounds.Height);
            }
            else if (StringEquals(GetSubItemText(GetDrawSubItem(e)), EncodedStrings.Get(12234)))
            {
                color = ColorTable.ColorButtonOKBackRisk;
            }
            using (StringFormat format = new StringFormat())
            using (SolidBrush brush = new SolidBrush(color))
            {
                SetTrimming(format, StringTrimming.EllipsisCharacter);
                SetFormatFlags(format, StringFormatFlags.NoWrap);
                SetLineAlignment(format, StringAlignment.Center);
                SetAlignment(format, StringAlignment.Near);
                DrawString(graphics, GetSubItemText(GetDrawSubItem(e)), GetControlFont(listViewItems), brush, ToRectangleF(bounds), format);
            }
        }

        /// <summary>
        /// A press on an item's text ticks or unticks it too (the list itself handles its tick
        /// box).
        /// </summary>
        private void listViewItems_MouseDown(object sender, MouseEventArgs e)
        {
            object item = GetHitItem(HitTest(listViewItems, GetMouseX(e), GetMouseY(e)));
            if (item == null)
            {
                return;
            }
            Rectangle row = GetItemBounds(item);
            if (GetMouseX(e) >= CheckBoxBounds(row).Right + 2)
            {
                SetItemChecked(item, !IsItemChecked(item));
                InvalidateControl(listViewItems);
            }
        }

        /// <summary>The loader: a rounded bar filled to the progress.</summary>
        private void pictLoading_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = (Graphics)GetPaintGraphics(e);
            SetSmoothingMode(graphics, SmoothingMode.AntiAlias);
            Rectangle all = new Rectangle(0, 0, pictLoading.Width - 1, pictLoading.Height - 1);
            using (SolidBrush back = new SolidBrush(ColorTable.ColorListOddDefault))
            using (GraphicsPath path = (GraphicsPath)CreateRoundRectangle(all, 4, GraphicUtils.Corners.All))
            {
                FillPath(graphics, back, path);
            }
            int width = (int)RoundValue(all.Width * progress / 100.0);
            if (width > 0)
            {
                using (SolidBrush bar = new SolidBrush(ColorTable.ColorControlFilled))
                using (GraphicsPath path = (GraphicsPath)CreateRoundRectangle(new Rectangle(0, 0, width, all.Height), 4, GraphicUtils.Corners.All))
                {
                    FillPath(graphics, bar, path);
                }
            }
        }

        internal static void LogError(string manager, string className, string method, string type, Exception error)
        {
            LogManager.logError(manager, className, method, type, error);
        }

        private sealed partial class BrowserScan
        {
            internal Browser browser;
            /// <summary>The start-up (ASEP) types of each browser.</summary>
            internal Dictionary<WebBrowsers, List<string>> ASEPs;
            /// <summary>The items ticked by the scan.</summary>
            internal int countdetections;

            /// <summary>Carries one found item until AddToList adds it to the list on the UI thread.</summary>
            internal class ScanEntry
            {
                public BrowserScan owner;
                public ListViewItem oListViewItem;

                public void AddToList()
                {
                    owner.browser.listViewItems.Items.Add(oListViewItem);
                }
            }

            internal sealed class FirefoxHomePageEntry : ScanEntry { }
            internal sealed class FirefoxSearchPluginEntry : ScanEntry { }
            internal sealed class ChromeHomePageEntry : ScanEntry { }
            internal sealed class ChromeSearchProviderEntry : ScanEntry { }
            internal sealed class EdgeHomePageEntry : ScanEntry { }
            internal sealed class EdgeDefaultHomePageEntry : ScanEntry { }
            internal sealed class EdgeSearchScopeEntry : ScanEntry { }

            /// <summary>
            /// Lists a new tab page as the home pages are listed: rated by its URL as the
            /// browser-hijack scan rates new tabs, labelled and ticked unless Trusted. The Tag is
            /// what the removal resets.
            /// </summary>
            internal void AddNewTab(string url, string source, object tag)
            {
                if (string.IsNullOrWhiteSpace(url))
                {
                    return;
                }
                ScanEntry entry = new ScanEntry();
                entry.owner = this;
                string fingerprint = "";
                string provider = "";
                ScanObject.Risks risks = SignatureManager.getRisk_Provider(url, out fingerprint, out provider);
                entry.oListViewItem = new ListViewItem(browser.listViewItems.Groups[GroupNewTabs]);
                entry.oListViewItem.Text = (risks != ScanObject.Risks.Trusted) ? ((provider == EncodedStrings.Get(50710) || provider == EncodedStrings.Get(50844)) ? (EncodedStrings.Get(160580) + url + EncodedStrings.Get(1492)) : (EncodedStrings.Get(160542) + url + EncodedStrings.Get(1492))) : url;
                entry.oListViewItem.SubItems.Add((risks == ScanObject.Risks.Risky || risks == ScanObject.Risks.Suspicious) ? EncodedStrings.Get(12234) : ((risks == ScanObject.Risks.Unknown) ? EncodedStrings.Get(12278) : ""));
                entry.oListViewItem.Tag = tag;
                entry.oListViewItem.ToolTipText = Localize("Browser_NewTab", "New tab page") + ((source.Length > 0) ? (Environment.NewLine + EncodedStrings.Get(160726) + source) : "") + Environment.NewLine + EncodedStrings.Get(160672) + url;
                if (risks != ScanObject.Risks.Trusted)
                {
                    entry.oListViewItem.Checked = true;
                    countdetections++;
                }
                if (!browser.IsDisposed)
                {
                    browser.listViewItems.Invoke(new MethodInvoker(entry.AddToList));
                }
            }

            internal static string GetDomain(string url)
            {
                return NetUtils.getDomainFromURL(url);
            }

            /// <summary>The start-up type's title: its text in the language table, else the type name.</summary>
            internal static string GetAsepTitle(string asep)
            {
                return Localize(asep, asep);
            }

            private static System.Diagnostics.FileVersionInfo GetVersionInfo(string path)
            {
                try
                {
                    return System.IO.File.Exists(path) ? System.Diagnostics.FileVersionInfo.GetVersionInfo(path) : null;
                }
                catch (Exception)
                {
                    return null;
                }
            }

            internal static string GetProductName(FileObject fileObject)
            {
                System.Diagnostics.FileVersionInfo info = GetVersionInfo(fileObject.FilePath);
                return info == null ? "" : (info.ProductName ?? "").Trim();
            }

            internal static string GetFileDescription(FileObject fileObject)
            {
                return GetFileTitle(fileObject.FilePath);
            }

            internal static string GetCompanyName(FileObject fileObject)
            {
                System.Diagnostics.FileVersionInfo info = GetVersionInfo(fileObject.FilePath);
                return info == null ? "" : (info.CompanyName ?? "").Trim();
            }

            /// <summary>The file's description from its version information, or "".</summary>
            internal static string GetFileTitle(string path)
            {
                System.Diagnostics.FileVersionInfo info = GetVersionInfo(path);
                return info == null ? "" : (info.FileDescription ?? "").Trim();
            }

            internal static string GetPathDisplayName(string path)
            {
                return System.IO.Path.GetFileName(path);
            }

            internal static string FormatPath(string path)
            {
                return path;
            }

            /// <summary>The key the file's verdict is kept under: its path (the path signatures).</summary>
            internal static string GetScanTarget(FileObject fileObject)
            {
                return fileObject.FilePath;
            }

            /// <summary>0 to 100 from the verdict on the item's file: Critical 100, High 80, Medium 60, Low 40.</summary>
            internal static int GetRiskScore(ASEPObject asep)
            {
                ScanObject scanObject = asep.FileObject == null ? null : asep.FileObject.ScanObject;
                if (scanObject == null || scanObject.ScanDetermination != ScanDetermination.Detected)
                {
                    return 0;
                }
                switch (scanObject.Risk)
                {
                    case ScanObject.Risks.Critical: return 100;
                    case ScanObject.Risks.High: return 80;
                    case ScanObject.Risks.Medium: return 60;
                    case ScanObject.Risks.Low: return 40;
                }
                return 0;
            }

            internal static bool IsTrustedFile(string path, bool file)
            {
                return Program.IsTrusted(path, file);
            }

            internal static string Localize(string key, string defaultValue)
            {
                return LanguageManager.GetString(key, defaultValue);
            }

            internal static void SetButtonStyle(GUI.BaseControls.Button button, Action<GUI.BaseControls.Button> style)
            {
                style(button);
            }

            /// <summary>Remove in the risk colours: something is ticked.</summary>
            internal static Action<GUI.BaseControls.Button> GetAlertStyle()
            {
                return button => button.setButtonOKRisk();
            }

            internal static Action<GUI.BaseControls.Button> GetDefaultStyle()
            {
                return button => button.setButtonOK();
            }
        }
    }
}
