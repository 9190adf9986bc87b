/*
 * Fills the listViewItems list with browser homepage and search entries read on this machine, and
 * shows a busy state while it does so. populateBrowsers queues all of the work onto the UI thread
 * with BeginInvoke and then calls the four Populate methods in a fixed order. Each of those
 * methods parses its browser's data through the engine's WebBrowserUtils classes, builds one
 * ListViewItem per entry and adds it to the list. A single countdetections integer, passed by
 * reference to PopulateInternetExplorer and PopulateEdge, decides whether the placeholder "no
 * detections" rows are added and which font the remove button gets. An exception ends population
 * early and puts the controls back into their idle state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using Reason.rsEngine.Utilities.WebBrowserUtils;
using AlraVia.Managers;

namespace AlraVia.CommonControls
{
    internal partial class Browser : UserControl
    {
        private void populateBrowsers()
        {
            // Running total of counted rows. It is assigned inside the delegate before any use, so
            // the value left from an earlier run never carries over.
            int countdetections;

            // GET ALL BROWSER ASEPs
            Dictionary<WebBrowserUtils.WebBrowsers, List<String>> ASEPs = ASEPUtils.GetBrowserASEPs();

            // BeginInvoke queues the delegate to the UI thread and returns at once, so
            // populateBrowsers does not wait for the list to fill. The control's handle must
            // already exist for this call to succeed.
            this.BeginInvoke((MethodInvoker)delegate {

                // Busy state: scrolling is off, the loading picture is shown, the details label is
                // hidden and the remove button is disabled until population finishes or fails.
                this.listViewItems.Scrollable = false;
                this.pictLoading.Visible = true;
                this.lblCheckedDetails.Visible = false;
                this.cmdRemove.Enabled = false;


                countdetections = 0;

                try
                {
                    // Adds one row for each homepage whose domain passes the check, and one row
                    // for each search scope. Each of these rows raises countdetections by one.
                    PopulateInternetExplorer(ref countdetections);

                    ListViewGroup groupIE = this.listViewItems.Groups["Internet Explorer"];
                    // Placeholder row with the same six-column shape as the real rows. The last
                    // column holds the localized ZERO text, and the empty Tag sets it apart from
                    // tagged detection rows.
                    ListViewItem oItemNULL = new ListViewItem("No Suspicious Detections (Internet Explorer)", -1);
                    oItemNULL.SubItems.Add("");
                    oItemNULL.SubItems.Add("");
                    oItemNULL.SubItems.Add("");
                    oItemNULL.SubItems.Add("");
                    oItemNULL.SubItems.Add(ResourceManager.GetAllLanguagesName("ZERO"));
                    oItemNULL.Tag = "";
                    oItemNULL.Checked = false;
                    // The placeholder is added only when nothing has been counted so far. For
                    // example, two flagged homepages leave the count at 2, and the row is then
                    // dropped.
                    if (countdetections == 0)
                    {
                        oItemNULL.ToolTipText = "No suspicious IE ASEPs detected";
                        this.listViewItems.Items.Add(oItemNULL);
                    }

                    // PopulateFirefox takes no counter, so the test after it sees the same count
                    // that PopulateInternetExplorer left.
                    PopulateFirefox();

                    ListViewGroup groupFF = this.listViewItems.Groups["Firefox"];
                    ListViewItem oItemNUL = new ListViewItem("No Suspicious Detections (Firefox)", -1);
                    oItemNUL.SubItems.Add("");
                    oItemNUL.SubItems.Add("");
                    oItemNUL.SubItems.Add("");
                    oItemNUL.SubItems.Add("");
                    oItemNUL.SubItems.Add(ResourceManager.GetAllLanguagesName("ZERO"));
                    oItemNUL.Tag = "";
                    oItemNUL.Checked = false;
                    if (countdetections == 0)
                    {
                        oItemNUL.ToolTipText = "No suspicious Firefox ASEPs detected";
                        this.listViewItems.Items.Add(oItemNUL);
                    }

                    // PopulateChrome also takes no counter, so the count going into the Chrome
                    // placeholder test is unchanged from before the call.
                    PopulateChrome();

                    ListViewGroup groupCH = this.listViewItems.Groups["Chrome"];
                    ListViewItem oItemNU = new ListViewItem("No Suspicious Detections (Chrome)", -1);
                    oItemNU.SubItems.Add("");
                    oItemNU.SubItems.Add("");
                    oItemNU.SubItems.Add("");
                    oItemNU.SubItems.Add("");
                    oItemNU.SubItems.Add(ResourceManager.GetAllLanguagesName("ZERO"));
                    oItemNU.Tag = "";
                    oItemNU.Checked = false;
                    if (countdetections == 0)
                    {
                        oItemNU.ToolTipText = "No suspicious Chrome ASEPs detected";
                        this.listViewItems.Items.Add(oItemNU);
                    }

                    // PopulateEdge adds to the same total. The test below therefore sees the
                    // Internet Explorer rows and the Edge rows together.
                    PopulateEdge(ref countdetections);

                    ListViewGroup groupED = this.listViewItems.Groups["Edge"];
                    ListViewItem oItemN = new ListViewItem("No Suspcicious Detections (Edge)", -1);
                    oItemN.SubItems.Add("");
                    oItemN.SubItems.Add("");
                    oItemN.SubItems.Add("");
                    oItemN.SubItems.Add("");
                    oItemN.SubItems.Add(ResourceManager.GetAllLanguagesName("ZERO"));
                    oItemN.Tag = "";
                    oItemN.Checked = false;
                    if (countdetections == 0)
                    {
                        oItemN.ToolTipText = "No suspicious Edge ASEPs detected";
                        this.listViewItems.Items.Add(oItemN);
                    }

                    // The delegate already runs on the UI thread, so each Invoke runs its body
                    // directly and in the order written.
                    this.Invoke((MethodInvoker)delegate { this.listViewItems.Scrollable = true; });
                    this.Invoke((MethodInvoker)delegate { this.pictLoading.Visible = false; });
                    this.Invoke((MethodInvoker)delegate { this.lblCheckedDetails.Visible = true; });

                    // Re-enables the remove button and picks its font from the count. For example,
                    // one counted search scope gives a count of 1 and selects DEy0zqUml9, while a
                    // count of 0 selects LJ20y8EoXd.
                    this.Invoke((MethodInvoker)delegate
                    {
                        cmdRemove.Enabled = true;
                        if (countdetections > 0)
                        {
                            cmdRemove.Font = ResourceManager.DEy0zqUml9();
                        }
                        else
                        {
                            cmdRemove.Font = ResourceManager.LJ20y8EoXd();
                        }
                    });

                }
                catch (Exception ex)
                {
                    // Any exception stops the rest of the population, and rows already added stay
                    // in the list. Scrolling, the loading picture and the remove button are reset
                    // here as well, so a failure does not leave them in their busy state.
                    LogManager.logError(ResourceManager.GetAllLanguagesName("ERRORDATAPOPLBROWASEPS"), ResourceManager.GetAllLanguagesName("ERRORDATAPOPLBROWASEPS"), ex.Message, ex.GetType().ToString(), ex);
                    // Reset on the UI thread directly, because the catch block runs inside the
                    // same queued delegate.
                    this.listViewItems.Scrollable = true;
                    this.pictLoading.Visible = false;
                    this.lblCheckedDetails.Visible = true;
                    this.cmdRemove.Enabled = true;
                }

            });

        }

        /// <summary>
        /// Parses the Internet Explorer data, then makes two passes over it. Homepages produce a
        /// row only when they are non-blank and their cleaned domain passes Program.Wy8jeZ2uBh.
        /// Search scopes produce a row each with no such filter. Every row added here increments
        /// the caller's countdetections.
        /// </summary>
        private void PopulateInternetExplorer(ref int countdetections)
        {
            //
            // Get Internet Explorer ASEPs
            //

            InternetExplorer.parseAllIEDataNew();
            InternetExplorer.InternetExplorerASEPs oInternetExplorerASEPs = InternetExplorer.getIEASEPs();

            // Homepage
            ListViewItem olvInternetTemp = new ListViewItem();
            Label lblFileHomepage = new Label();

            foreach (string URL in oInternetExplorerASEPs.HomePages)
            {

                // Blank or whitespace-only homepage entries are skipped and never counted.
                if (!StringUtils.IsNullOrWhiteSpace(URL))
                {

                    // Reduces the URL to its cleaned domain. It is this domain, not the full URL,
                    // that decides whether a row appears.
                    string oDomainName = StringUtils.CleanURL(NetUtils.getDomainFromURL(URL));

                    // Only homepages whose domain passes this check are counted and listed. The
                    // rest are silently ignored.
                    if (AlraVia.Program.Wy8jeZ2uBh(oDomainName, false))
                    {

                        countdetections++;

                        string sComputerName = Environment.MachineName;

                        olvInternetTemp.Text = string.Format(ResourceManager.GetAllLanguagesName("MSIESTSP"), URL);
                        lblFileHomepage.Text = URL;
                        lblFileHomepage.Name = "lblIEHomePage";

                        // Column layout: the URL as the text, then an empty column, a
                        // space-prefixed homepage value, another empty column, the localized
                        // MSIECOMP text formatted with the machine name at subitem 4, and a final
                        // empty column.
                        ListViewItem oListViewItem = new ListViewItem(URL, "");
                        oListViewItem.SubItems.Add("");
                        oListViewItem.SubItems.Add(" " + Reason.rsEngine.Utilities.WebBrowserUtils.Firefox.getHomePageURL());
                        oListViewItem.SubItems.Add("");
                        oListViewItem.SubItems.Add(string.Format(ResourceManager.GetAllLanguagesName("MSIECOMP"), sComputerName));
                        oListViewItem.SubItems.Add("");
                        // The Tag marks what kind of entry the row holds. Other code in the class
                        // can branch on it.
                        oListViewItem.Tag = "IE9HOMEPAGE";
                        oListViewItem.Checked = false;

                        // A second check runs on the full URL rather than the domain. When it
                        // passes, the row text and the computer-name subitem are drawn red, so a
                        // row can be listed without being red.
                        if (AlraVia.Program.Wy8jeZ2uBh(URL, false))
                        {
                            oListViewItem.ForeColor = Color.Red;
                            oListViewItem.SubItems[4].ForeColor = Color.Red;
                        }

                        lblFileHomepage.Text = "Field 1:" + URL;

                        // Skipped once the control is disposed, because Invoke on a disposed
                        // control throws.
                        if (!this.IsDisposed)
                            this.Invoke((MethodInvoker)delegate { listViewItems.Items.Add(oListViewItem); });

                    }

                }

            }

            // Default Search Scopes
            foreach (InternetExplorer.SearchScope oSearch in oInternetExplorerASEPs.SearchScopes)
            {
                ListViewItem olvSearchTemp = new ListViewItem();
                string sComputerName = Environment.MachineName;
                Label lblFileSearch = new Label();

                olvInternetTemp.Text = string.Format(ResourceManager.GetAllLanguagesName("MSIEDSD"), oSearch.Name);

                lblFileSearch.Text = "Field 1:" + oSearch.URL;
                lblFileSearch.Name = "lblIESearch";

                // Every search scope gets a row, with no domain filter. Only its colour depends on
                // the URL check below.
                ListViewItem oListViewItem = new ListViewItem(oSearch.URL, "");
                oListViewItem.SubItems.Add("");
                oListViewItem.SubItems.Add(oSearch.Name);
                oListViewItem.SubItems.Add("");
                oListViewItem.SubItems.Add(string.Format(ResourceManager.GetAllLanguagesName("MSIECOMP"), sComputerName));
                oListViewItem.SubItems.Add("");
                oListViewItem.Tag = "IE9SEARCHSCOPE";
                oListViewItem.Checked = false;

                if (AlraVia.Program.Wy8jeZ2uBh(oSearch.URL, false))
                {
                    oListViewItem.ForeColor = Color.Red;
                    oListViewItem.SubItems[4].ForeColor = Color.Red;
                }

                // Counted unconditionally, so any search scope at all makes the count nonzero and
                // suppresses the placeholder row.
                countdetections += 1;

                if (!this.IsDisposed)
                    this.Invoke((MethodInvoker)delegate { listViewItems.Items.Add(oListViewItem); });

            }

        }

        /// <summary>
        /// Lists every Firefox search plugin in two passes. The first pass takes plugins whose Name
        /// equals getHomePageURL, and the second takes all the others, so each plugin gets one row
        /// as long as that call returns the same value in both loops. Both passes use the
        /// FIREFOXHOMEPAGE tag, and neither changes any count.
        /// </summary>
        private void PopulateFirefox()
        {
            //
            // Get Firefox ASEPs
            //          

            Firefox.parseAllFFData();
            Firefox.FirefoxASEPs oFirefoxASEPs = Firefox.getFFASEPs();

            //
            // Files
            //

            Label lblFileFile = new Label();

            foreach (Firefox.SearchPlugin oSearchPlugin in oFirefoxASEPs.SearchPlugins)
            {
                if (oSearchPlugin.Name == Firefox.getHomePageURL())
                {
                    ListViewItem olvFFHome = new ListViewItem();
                    string sComputerName = Environment.MachineName;
                    olvFFHome.Text = string.Format(ResourceManager.GetAllLanguagesName("FFHOMEPAGE"), oSearchPlugin.Name);
                    lblFileFile.Text = "Field 1:" + oSearchPlugin.Name;
                    // The row has five columns, one fewer than the rows built for Internet
                    // Explorer and Edge: the plugin's FullPath, its Name, the localized computer
                    // text, and two empty columns.
                    ListViewItem oListViewItemF = new ListViewItem(oSearchPlugin.FullPath, "");
                    oListViewItemF.SubItems.Add(oSearchPlugin.Name);
                    oListViewItemF.SubItems.Add(string.Format(ResourceManager.GetAllLanguagesName("MSIECOMP"), sComputerName));
                    oListViewItemF.SubItems.Add("");
                    oListViewItemF.SubItems.Add("");
                    oListViewItemF.Tag = "FIREFOXHOMEPAGE";
                    oListViewItemF.Checked = false;

                    if (!this.IsDisposed)
                        this.Invoke((MethodInvoker)delegate { listViewItems.Items.Add(oListViewItemF); });
                    // Attaches listViewItems_ItemChecked to ItemChecked again for each plugin that
                    // matches the homepage.
                    this.listViewItems.ItemChecked += new ItemCheckedEventHandler(listViewItems_ItemChecked);
                }
            }

            if (oFirefoxASEPs.SearchPlugins.Count > 0)
            {
                foreach (Firefox.SearchPlugin oSearchPlugin in oFirefoxASEPs.SearchPlugins)
                {
                    // Excludes the homepage match handled in the first loop, so that plugin is not
                    // listed twice.
                    if (oSearchPlugin.Name != Firefox.getHomePageURL())
                    {
                        ListViewItem olvSearchTemp = new ListViewItem();
                        string sComputerName = Environment.MachineName;
                        olvSearchTemp.Text = string.Format(ResourceManager.GetAllLanguagesName("MSIEDSD"), oSearchPlugin.URL);
                        lblFileFile.Text = "Field 1:" + oSearchPlugin.URL;
                        ListViewItem oListViewItemF = new ListViewItem(oSearchPlugin.FullPath, "");
                        oListViewItemF.SubItems.Add(oSearchPlugin.Name);
                        oListViewItemF.SubItems.Add(string.Format(ResourceManager.GetAllLanguagesName("MSIECOMP"), sComputerName));
                        oListViewItemF.SubItems.Add("");
                        oListViewItemF.SubItems.Add("");
                        oListViewItemF.Tag = "FIREFOXHOMEPAGE";
                        oListViewItemF.Checked = false;
                        if (!this.IsDisposed)
                            this.Invoke((MethodInvoker)delegate { listViewItems.Items.Add(oListViewItemF); });

                    }
                }
            }
        }

        /// <summary>
        /// Adds one row per Chrome search provider, with no filtering, colouring or counting. The
        /// row's columns are the provider name, the machine name, the provider URL and two empty
        /// columns, tagged CHROMESEARCH.
        /// </summary>
        private void PopulateChrome()
        {
            //
            // Get Chrome ASEPs
            //
            Chrome.parseAllChromeData();
            Reason.rsEngine.Utilities.WebBrowserUtils.Chrome.ChromeASEPs oChromeASEPs = Chrome.getChromeASEPs();

            // Files
            Label lblFileFile = new Label();

            // Chrome Search Providers
            foreach (Chrome.SearchProvider oSearchProvider in oChromeASEPs.SearchProviders)
            {


                // The label and the temporary item below are filled in but never added to any
                // control.
                lblFileFile.Text = "Field 1:" + oSearchProvider.Name;
                ListViewItem lvFile = new ListViewItem();
                string sComputerName = Environment.MachineName;
                lvFile.Text = string.Format(ResourceManager.GetAllLanguagesName("GOOGLECHROMESP"), oSearchProvider.Name);
                ListViewItem oListViewItemFile = new ListViewItem(oSearchProvider.Name, "");
                oListViewItemFile.SubItems.Add(sComputerName);
                oListViewItemFile.SubItems.Add(oSearchProvider.URL);
                oListViewItemFile.SubItems.Add("");
                oListViewItemFile.SubItems.Add("");
                oListViewItemFile.Tag = "CHROMESEARCH";
                oListViewItemFile.Checked = false;
                if (!this.IsDisposed)
                    this.Invoke((MethodInvoker)delegate { listViewItems.Items.Add(oListViewItemFile); });

            }
        }

        /// <summary>
        /// Mirrors PopulateInternetExplorer for Edge data. Homepages are filtered by the
        /// cleaned-domain check, every search scope is listed, and each row added raises
        /// countdetections. The rows use the EDGEHOMEPAGE and EDGESEARCHSCOPE tags.
        /// </summary>
        private void PopulateEdge(ref int countdetections)
        {
            //
            // Get Edge ASEPs
            //

            MicrosoftEdge.parseAllMSEdgeData();
            MicrosoftEdge.MicrosoftEdgeASEPs oEdgeASEPs = MicrosoftEdge.getEdgeASEPs();

            // Homepage
            ListViewItem olvInternetTemp = new ListViewItem();
            Label lblFileHomepage = new Label();

            foreach (string URL in oEdgeASEPs.HomePages)
            {

                // As with Internet Explorer, blank or whitespace-only homepage entries are skipped
                // and never counted.
                if (!StringUtils.IsNullOrWhiteSpace(URL))
                {

                    string oDomainName = StringUtils.CleanURL(NetUtils.getDomainFromURL(URL));

                    // The domain check decides whether the homepage appears. A homepage that fails
                    // it leaves no row and no count.
                    if (AlraVia.Program.Wy8jeZ2uBh(oDomainName, false))
                    {

                        countdetections++;

                        string sComputerName = Environment.MachineName;

                        olvInternetTemp.Text = string.Format(ResourceManager.GetAllLanguagesName("MSIESTSP"), URL);
                        lblFileHomepage.Text = URL;
                        lblFileHomepage.Name = "lblIEHomePage";

                        ListViewItem oListViewItem = new ListViewItem(URL, "");
                        oListViewItem.SubItems.Add("");
                        // The third column shows the value from getHomeButtonPage, prefixed with a
                        // space, rather than the homepage URL itself.
                        oListViewItem.SubItems.Add(" " + Reason.rsEngine.Utilities.WebBrowserUtils.MicrosoftEdge.getHomeButtonPage());
                        oListViewItem.SubItems.Add("");
                        oListViewItem.SubItems.Add(string.Format(ResourceManager.GetAllLanguagesName("MSIECOMP"), sComputerName));
                        oListViewItem.SubItems.Add("");
                        oListViewItem.Tag = "EDGEHOMEPAGE";
                        oListViewItem.Checked = false;

                        // Recolouring depends on a separate check on the full URL, so a listed
                        // Edge homepage may still appear in the default colour.
                        if (AlraVia.Program.Wy8jeZ2uBh(URL, false))
                        {
                            oListViewItem.ForeColor = Color.Red;
                            oListViewItem.SubItems[4].ForeColor = Color.Red;
                        }

                        lblFileHomepage.Text = "Field 1:" + URL;

                        if (!this.IsDisposed)
                            this.Invoke((MethodInvoker)delegate { listViewItems.Items.Add(oListViewItem); });

                    }

                }

            }

            // Default Search Scopes
            foreach (MicrosoftEdge.SearchScope oSearch in oEdgeASEPs.SearchScopes)
            {
                ListViewItem olvSearchTemp = new ListViewItem();
                string sComputerName = Environment.MachineName;
                Label lblFileSearch = new Label();

                olvInternetTemp.Text = string.Format(ResourceManager.GetAllLanguagesName("MSIEDSD"), oSearch.Name);

                lblFileSearch.Text = "Field 1:" + oSearch.URL;
                lblFileSearch.Name = "lblIESearch";

                // Every Edge search scope becomes a row, with its URL as the text and its Name in
                // the third column.
                ListViewItem oListViewItem = new ListViewItem(oSearch.URL, "");
                oListViewItem.SubItems.Add("");
                oListViewItem.SubItems.Add(oSearch.Name);
                oListViewItem.SubItems.Add("");
                oListViewItem.SubItems.Add(string.Format(ResourceManager.GetAllLanguagesName("MSIECOMP"), sComputerName));
                oListViewItem.SubItems.Add("");
                oListViewItem.Tag = "EDGESEARCHSCOPE";
                oListViewItem.Checked = false;

                if (AlraVia.Program.Wy8jeZ2uBh(oSearch.URL, false))
                {
                    oListViewItem.ForeColor = Color.Red;
                    oListViewItem.SubItems[4].ForeColor = Color.Red;
                }

                // Each Edge search scope adds one to the shared total, which the caller then tests
                // for the Edge placeholder and the remove button font.
                countdetections += 1;

                if (!this.IsDisposed)
                    this.Invoke((MethodInvoker)delegate { listViewItems.Items.Add(oListViewItem); });

            }

        }
    }
}
