/*
 * Removes unrecognised home pages or search providers for one selected browser and keeps the two
 * list views and a progress bar in step with that work. resetProvidersBrowser runs on its own
 * background STA thread. It reads rows through Invoke, deletes the browser-side entry for each row
 * with an empty second or third column, drops the matching row, and reports progress through
 * backgroundWorkerResetBrowser. The ProgressChanged and RunWorkerCompleted handlers move the
 * progress bar, then restore the label, colour and buttons when the worker finishes.
 * fillListViewHomePages and fillListViewSearchProviders clear a list and rebuild it for the
 * browser chosen by iIndexBrowser, 0 to 3.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using Reason.rsEngine.Utilities.Types;
using Reason.rsEngine.Utilities.WebBrowserUtils;
using Reason.rsEngine.Utilities.WebBrowserUtils.Types;
using ByteFence.Resources;
using AlraVia;
using Reason.rsEngine.Utilities.RegistryUtils;
using View = Reason.rsEngine.EventLogManager.View;
using AlraVia.Managers;
using AlraVia.CommonControls.ASEPControl;
using AlraVia.Managers.Types;

namespace AlraVia.CommonControls
{
    internal partial class Browser : UserControl
    {

        private void resetProvidersBrowser(BrowserManager.ResetBrowserProviders resetBrowserProvider, WebBrowsers index)
        {
            // The work runs off the UI thread, so every read or change of a list view below goes
            // through Invoke on that control.
            var thrResetBrowser = new Thread(delegate()
            {
                // Internet Explorer is handled here only for search providers; a HomePages request
                // for it matches none of the branches below and does nothing.
                if (index == WebBrowsers.InternetExplorer && resetBrowserProvider != BrowserManager.ResetBrowserProviders.HomePages)
                {
                    var count = 0;
                    var rows = new List<ListViewItem>();
                    // The rows are copied into a separate list so that rows can be removed from
                    // the list view while the loop walks the copy. The count is taken at the same
                    // moment so the progress figures match that snapshot.
                    listViewSearchProviders.Invoke(new Action(delegate { count = listViewSearchProviders.Items.Count; rows = listViewSearchProviders.Items.Cast<ListViewItem>().ToList(); }));
                    var item = 0;
                    foreach (var lvItem in rows)
                    {
                        var unrecognised = false;
                        var name = string.Empty;
                        // A row counts as unrecognised when its second or third column is empty.
                        // Its first column holds the scope name that is added to searchScopesPath.
                        listViewSearchProviders.Invoke(new Action(delegate { unrecognised = string.IsNullOrEmpty(lvItem.SubItems[1].Text) || string.IsNullOrEmpty(lvItem.SubItems[2].Text); name = lvItem.Text; }));
                        if (unrecognised)
                        {
                            if (InternetExplorer.deleteSearchScope(InternetExplorer.searchScopesPath + name))
                            {
                                // The row is removed only when the registry delete reports
                                // success, so a failed delete leaves the row visible.
                                listViewSearchProviders.Invoke(new Action(delegate { listViewSearchProviders.Items.Remove(lvItem); }));
                            }
                        }
                        item++;
                        // Progress is the share of snapshot rows handled so far. With 4 rows,
                        // after the second row it is 2 / 4 * 100 = 50. An empty list never enters
                        // the loop, so the zero count is never divided by.
                        backgroundWorkerResetBrowser.ReportProgress((int)((double)item / (double)count * 100));
                    }
                }
                if (index == WebBrowsers.Firefox)
                {
                    if (resetBrowserProvider == BrowserManager.ResetBrowserProviders.HomePages)
                    {
                        // Firefox is closed first, by the image name of its executable, before its
                        // home page is reset. If no executable path is found, nothing is changed.
                        string filePath = Firefox.filePathMozillaFirefox();
                        if (filePath != null)
                        {
                            ProcessesUtils.killProcessByImageName(Path.GetFileName(filePath));
                            if (Firefox.resetHomePage())
                            {
                                // After a successful reset, the list is rebuilt on the UI thread
                                // rather than edited row by row.
                                this.Invoke(new Action(delegate { fillListViewHomePages(); }));
                            }
                        }
                    }
                    else
                    {
                        var count = 0;
                        var rows = new List<ListViewItem>();
                        listViewSearchProviders.Invoke(new Action(delegate { count = listViewSearchProviders.Items.Count; rows = listViewSearchProviders.Items.Cast<ListViewItem>().ToList(); }));
                        var item = 0;
                        foreach (var lvItem in rows)
                        {
                            var unrecognised = false;
                            object tag = null;
                            // For Firefox the row's Tag carries the search plugin object that
                            // deleteSearchPlugin needs, so it is read together with the emptiness
                            // test.
                            listViewSearchProviders.Invoke(new Action(delegate { unrecognised = string.IsNullOrEmpty(lvItem.SubItems[1].Text) || string.IsNullOrEmpty(lvItem.SubItems[2].Text); tag = lvItem.Tag; }));
                            if (unrecognised)
                            {
                                if (Firefox.deleteSearchPlugin((Firefox.SearchPlugin)tag))
                                {
                                    listViewSearchProviders.Invoke(new Action(delegate { listViewSearchProviders.Items.Remove(lvItem); }));
                                }
                            }
                            item++;
                            backgroundWorkerResetBrowser.ReportProgress((int)((double)item / (double)count * 100));
                        }
                    }
                }
                else if (index == WebBrowsers.Chrome)
                {
                    if (resetBrowserProvider == BrowserManager.ResetBrowserProviders.HomePages)
                    {
                        // For Chrome, home pages are deleted one row at a time, unlike the Firefox
                        // reset, and Chrome is closed by image name first.
                        string filePath = Chrome.filePathGoogleChrome();
                        if (filePath != null)
                        {
                            ProcessesUtils.killProcessByImageName(Path.GetFileName(filePath));
                            var count = 0;
                            var rows = new List<ListViewItem>();
                            listViewHomePages.Invoke(new Action(delegate { count = listViewHomePages.Items.Count; rows = listViewHomePages.Items.Cast<ListViewItem>().ToList(); }));
                            var item = 0;
                            foreach (var lvItem in rows)
                            {
                                var unrecognised = false;
                                var page = string.Empty;
                                // Only an empty second column marks a home page row as
                                // unrecognised here. The page value to delete comes from the third
                                // column.
                                listViewHomePages.Invoke(new Action(delegate { unrecognised = string.IsNullOrEmpty(lvItem.SubItems[1].Text); page = lvItem.SubItems[2].Text; }));
                                if (unrecognised)
                                {
                                    if (Chrome.deleteHomePage(page))
                                    {
                                        listViewHomePages.Invoke(new Action(delegate { listViewHomePages.Items.Remove(lvItem); }));
                                    }
                                }
                                item++;
                                // The same progress formula as the search-provider loops, computed
                                // over the home page snapshot.
                                backgroundWorkerResetBrowser.ReportProgress((int)((double)item / (double)count * 100));
                            }
                        }
                    }
                    else
                    {
                        var count = 0;
                        var rows = new List<ListViewItem>();
                        listViewSearchProviders.Invoke(new Action(delegate { count = listViewSearchProviders.Items.Count; rows = listViewSearchProviders.Items.Cast<ListViewItem>().ToList(); }));
                        var item = 0;
                        foreach (var lvItem in rows)
                        {
                            var unrecognised = false;
                            object tag = null;
                            listViewSearchProviders.Invoke(new Action(delegate { unrecognised = string.IsNullOrEmpty(lvItem.SubItems[1].Text) || string.IsNullOrEmpty(lvItem.SubItems[2].Text); tag = lvItem.Tag; }));
                            if (unrecognised)
                            {
                                // Chrome search providers are deleted by the string form of the
                                // row's Tag.
                                if (Chrome.deleteSearchProvider(tag.ToString()))
                                {
                                    listViewSearchProviders.Invoke(new Action(delegate { listViewSearchProviders.Items.Remove(lvItem); }));

                                }
                            }
                            item++;
                            backgroundWorkerResetBrowser.ReportProgress((int)((double)item / (double)count * 100));
                        }
                    }
                }
                else if (index == WebBrowsers.MicrosoftEdge)
                {
                    if (resetBrowserProvider == BrowserManager.ResetBrowserProviders.HomePages)
                    {
                        string filePath = MicrosoftEdge.filePathMicrosoftEdge();
                        if (filePath != null)
                        {
                            // Edge is closed through the overload that takes three extra flags.
                            // Both its home page list and its home button page are then cleared
                            // before the list is rebuilt.
                            ProcessesUtils.killProcessByImageName(Path.GetFileName(filePath), true, false, false);
                            MicrosoftEdge.resetHomePages();
                            MicrosoftEdge.deleteHomeButtonPage();
                            this.Invoke(new Action(delegate { fillListViewHomePages(); }));
                        }
                    }
                    else
                    {
                        // Edge search scopes are reset as a whole, with no per-row check, and the
                        // list is then refilled on the UI thread.
                        MicrosoftEdge.resetSearchScopes();
                        this.Invoke(new Action(delegate { fillListViewSearchProviders(); }));
                    }
                }
            });
            // The thread is marked as background so it does not keep the process alive at exit. It
            // is put in an STA apartment before Start, which is the only point where the apartment
            // can be set.
            thrResetBrowser.SetApartmentState(ApartmentState.STA);
            thrResetBrowser.IsBackground = true;
            thrResetBrowser.Start();
        }

        private void backgroundWorkerResetBrowser_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Progress reports that arrive after the control is disposed are ignored, so Invoke is
            // never called on a disposed control.
            if (this.IsDisposed)
            {
                return;
            }
            // The handler also stops when the progress panel or label field is null.
            if (this == null || td == null || lbl == null)
            {
                return;
            }
            // The percentage from the report is copied into pBar on the control's thread.
            this.Invoke(new Action(delegate { pBar.Value = e.ProgressPercentage; }));
        }

        private void backgroundWorkerResetBrowser_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Completion does nothing once the control is disposed or its panel or label is
            // missing, using the same checks as the progress handler.
            if (this.IsDisposed)
            {
                return;
            }
            if (this == null || td == null || lbl == null)
            {
                return;
            }
            this.Invoke(new Action(delegate
            {
                // This hides the progress panel and puts the label back to its normal text,
                // coloured from the first three entries of iPadding.
                td.Visible = false;
                lbl.Text = AlraVia.Resources.Resources.Browser_Normal;
                lbl.ForeColor = Color.FromArgb(iPadding[0], iPadding[1], iPadding[2]);
                // This resets the bar to zero and re-enables both reset buttons. It clears
                // ConfigurationManager.iBooReadFromUserChanges and hides the home progress bar.
                pBar.Value = 0; buttonBrowserResetHomePages.Enabled = true; buttonBrowserResetSearchProvider.Enabled = true; ConfigurationManager.iBooReadFromUserChanges = false; pBarHome.Visible = false;
            }));
        }


        private void fillListViewHomePages(bool bBoolPage = true)
        {
            // The list is cleared first, so each fill replaces the rows instead of adding to them.
            // An iIndexBrowser outside 0 to 3 leaves the list empty.
            listViewHomePages.Items.Clear();
            switch (this.iIndexBrowser)
            {
                case 0:
                    /// Fill the tab with the homepages of all the Internet Explorer profiles 
                    BrowserManager.Browser.TabPage_Internet_Explorer_HomePages(listViewHomePages);
                    break;

                case 1:
                    // Index 1 is Firefox; the manager writes its home pages into the same list
                    // view.
                    BrowserManager.Browser.TabPage_Firefox_HomePages(listViewHomePages);
                    break;

                case 2:
                    // Index 2 is Chrome.
                    BrowserManager.Browser.TabPage_Chrome_HomePages(listViewHomePages);
                    break;

                case 3:
                    BrowserManager.Browser.TabPage_Microsoft_Edge_HomePages(listViewHomePages);
                    // For Edge, pending window messages are processed right after filling, so the
                    // list repaints before control returns.
                    Application.DoEvents();
                    break;
            }
        }

        private void fillListViewSearchProviders()
        {
            // As with home pages, the list is emptied first, and an index outside 0 to 3 leaves it
            // empty. After a reset this is what refreshes the list for Edge.
            listViewSearchProviders.Items.Clear();
            switch (this.iIndexBrowser)
            {
                case 0:
                    // Fill the tab search providers with the search urls of all the Internet Explorer profiles 
                    BrowserManager.Browser.TabPage_Internet_Explorer_SearchProviders(listViewSearchProviders);
                    break;

                case 1:
                    // Fill the tab search providers with the search urls of all the Firefox profiles 
                    BrowserManager.Browser.TabPage_Firefox_SearchProviders(listViewSearchProviders);
                    break;

                case 2:
                    // Fill the tab search providers with the search urls of all the Chrome profiles 
                    BrowserManager.Browser.TabPage_Chrome_SearchProviders(listViewSearchProviders);
                    break;

                case 3:
                    // Fill the tab search providers with the search urls of all the Microsoft Edge profiles 
                    BrowserManager.Browser.TabPage_Microsoft_Edge_SearchProviders(listViewSearchProviders);
                    break;
            }
        }
    }
}
