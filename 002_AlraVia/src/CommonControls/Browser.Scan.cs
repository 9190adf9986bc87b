/*
 * Scans the settings of the browser that `browser` is set to and fills its list view with one row
 * per finding, on a worker thread; the state argument is not read. For Internet Explorer, Firefox,
 * Chrome and Edge it reads home pages, search scopes or providers and new tab pages. It rates each
 * URL through SignatureManager.getRisk_Provider and wraps a ListViewItem in an entry object whose
 * AddToList runs on the UI thread through Invoke. Next, every ASEP name configured for the browser
 * is expanded into ASEPObjects, which are grouped by file path, labelled by kind and rated by
 * GetRiskScore. countdetections counts checked rows and picks the Remove button style in the
 * finally block, which also restores the UI.
 */
using Reason.rsEngine;
using static Reason.rsEngine.Utilities.WebBrowserUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
namespace AlraVia.CommonControls
{
	internal partial class Browser : UserControl
	{
		private sealed partial class BrowserScan
		{
			/// <summary>
			/// The JIT will not inline this method into its callers.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Scan(object ignoredState)
			{
				// The outer try/finally restores the list, the loading picture, the label and the
				// Remove button whether the scan ends normally or throws. The inner catch logs and
				// swallows any exception, so the worker thread never ends with one.
				try
				{
					try
					{
						// Stays true for the whole scan. It is cleared on success and again in the
						// finally block, so it ends false even after an exception.
						this.browser.loading = true;
						// Shared de-duplication keys for the browser stages. Home pages add their
						// URL, IE scopes and Firefox plugins add their name key, Chrome providers
						// add Name and Edge scopes add URL. All kinds share this one list, so a
						// search name equal to an earlier home page URL suppresses that search
						// row.
						List<string> list = new List<string>();
						// Fetched once and used only in the ASEP pass. There, lowercased
						// DisplayName and Data1 values are checked with List.Contains, which is
						// case-sensitive, so only lowercase entries can match those checks.
						List<string> globalLists = GlobalLists.getGlobalLists(EncodedStrings.Get(35866));
						// Exactly one branch runs. A browser value outside these four goes
						// straight to the ASEP pass with `list` still empty.
						if (this.browser.WebBrowser == WebBrowsers.IE)
						{
							// Each stage reports progress and then sleeps 100 ms on this worker
							// thread. IE, Firefox and Chrome take two such pauses and Edge takes
							// three, before the ASEP pass adds one more.
							this.browser.SetProgress(10);
							Thread.Sleep(100);
							List<string> homePageURLs = InternetExplorer.getHomePageURLs();
							// A null or empty result skips the home page stage but not the search
							// stage.
							if (homePageURLs != null && homePageURLs.Count > 0)
							{
								foreach (string item in homePageURLs)
								{
									// Filters run in this order: already listed, empty, equal
									// (ignoring case) to one encoded value, or whitespace only. An
									// item that is filtered out never enters `list`.
									if (list.Contains(item))
									{
										continue;
									}
									if (item.Length <= 0)
									{
										continue;
									}
									if (string.Equals(item, EncodedStrings.Get(160526), StringComparison.OrdinalIgnoreCase))
									{
										continue;
									}
									if (string.IsNullOrWhiteSpace(item))
									{
										continue;
									}
									// Each row gets its own entry object, and owner points back to
									// this scanner so the entry can reach the browser and its
									// list.
									IeHomePageEntry entry = new IeHomePageEntry();
									entry.owner = this;
									string empty = "";
									string s = "";
									// The call returns the risk and fills two out strings. Only
									// the second one is read below, and only to pick the text
									// prefix.
									ScanObject.Risks risks = SignatureManager.getRisk_Provider(item, out empty, out s);
									entry.oListViewItem = new ListViewItem(this.browser.listViewItems.Groups[EncodedStrings.Get(9808)]);
									// A row whose risk is Risks.Trusted shows the bare URL. Any
									// other risk wraps the URL between a prefix and the 1492
									// suffix. The prefix is 160580 when the second out string
									// equals 50710 or 50844, and 160542 otherwise. Example:
									// Unknown with a non-matching string gives
									// Get(160542)+url+Get(1492).
									entry.oListViewItem.Text = (risks != ScanObject.Risks.Trusted) ? ((s == EncodedStrings.Get(50710) || s == EncodedStrings.Get(50844)) ? (EncodedStrings.Get(160580) + item + EncodedStrings.Get(1492)) : (EncodedStrings.Get(160542) + item + EncodedStrings.Get(1492))) : item;
									// Level column: Risky and Suspicious share label 12234,
									// Unknown gets 12278, and every other risk, Trusted included,
									// leaves the cell empty.
									entry.oListViewItem.SubItems.Add((risks == ScanObject.Risks.Risky || risks == ScanObject.Risks.Suspicious) ? EncodedStrings.Get(12234) : ((risks == ScanObject.Risks.Unknown) ? EncodedStrings.Get(12278) : ""));
									// Tag keeps the unwrapped URL, while Text may carry the prefix
									// and suffix added above.
									entry.oListViewItem.Tag = item;
									// Every row that is not Risks.Trusted starts checked and adds
									// one to countdetections. That count decides the Remove button
									// style in the finally block.
									if (risks != ScanObject.Risks.Trusted)
									{
										entry.oListViewItem.Checked = true;
										this.countdetections++;
									}
									entry.oListViewItem.ToolTipText = EncodedStrings.Get(160638) + Environment.NewLine + EncodedStrings.Get(160672) + item;
									// Invoke blocks until AddToList has run on the UI thread, so
									// the row is in the list before the next item is built.
									if (!this.browser.IsDisposed)
									{
										this.browser.listViewItems.Invoke(new MethodInvoker(entry.AddToList));
									}
									// The URL is recorded only after its row has been queued, so a
									// second copy later in the same result is skipped.
									list.Add(item);
								}
							}
							this.browser.SetProgress(20);
							Thread.Sleep(100);
							List<InternetExplorer.SearchScope> searchScopes = InternetExplorer.getSearchScopes();
							if (searchScopes != null && searchScopes.Count > 0)
							{
								foreach (InternetExplorer.SearchScope scope in searchScopes)
								{
									// The key falls back from Name to DisplayName to the domain of
									// the URL. Example: a scope with Name "" and DisplayName "" is
									// keyed by GetDomain(scope.URL).
									string key = (scope.Name.Length > 0) ? scope.Name : scope.DisplayName;
									if (key.Length == 0)
									{
										key = GetDomain(scope.URL);
									}
									// De-duplication is by key, not URL. Two scopes with the same
									// name but different URLs produce only the first row.
									if (list.Contains(key))
									{
										continue;
									}
									// URLs of two characters or fewer are dropped. A longer URL
									// made only of whitespace is dropped by the next test.
									if (scope.URL.Length <= 2)
									{
										continue;
									}
									if (string.IsNullOrWhiteSpace(scope.URL))
									{
										continue;
									}
									IeSearchScopeEntry entry2 = new IeSearchScopeEntry();
									entry2.owner = this;
									string empty2 = "";
									string s2 = "";
									// The risk is taken from the scope URL, even though the key
									// used for de-duplication may be a name.
									ScanObject.Risks risks2 = SignatureManager.getRisk_Provider(scope.URL, out empty2, out s2);
									entry2.oListViewItem = new ListViewItem(this.browser.listViewItems.Groups[EncodedStrings.Get(9906)]);
									entry2.oListViewItem.Text = (risks2 != ScanObject.Risks.Trusted) ? ((s2 == EncodedStrings.Get(50710) || s2 == EncodedStrings.Get(50844)) ? (EncodedStrings.Get(160580) + scope.URL + EncodedStrings.Get(1492)) : (EncodedStrings.Get(160542) + scope.URL + EncodedStrings.Get(1492))) : scope.URL;
									// In this stage Suspicious gets the same 12278 label as
									// Unknown, while the other stages give it 12234. Risky alone
									// maps to 12234 here.
									entry2.oListViewItem.SubItems.Add((risks2 == ScanObject.Risks.Risky) ? EncodedStrings.Get(12234) : ((risks2 == ScanObject.Risks.Suspicious) ? EncodedStrings.Get(12278) : ((risks2 == ScanObject.Risks.Unknown) ? EncodedStrings.Get(12278) : "")));
									// Tag holds the whole SearchScope object rather than a string.
									entry2.oListViewItem.Tag = scope;
									// The name line appears only when Name is non-empty, and the
									// default marker line only when IsDefault is set. Empty parts
									// add nothing to the text.
									entry2.oListViewItem.ToolTipText = string.Concat(new string[]
									{
										EncodedStrings.Get(160686),
										(scope.Name.Length > 0) ? (Environment.NewLine + EncodedStrings.Get(160726) + scope.Name) : "",
										Environment.NewLine,
										EncodedStrings.Get(160672),
										scope.URL,
										scope.IsDefault ? (Environment.NewLine + EncodedStrings.Get(160742)) : ""
									});
									if (risks2 != ScanObject.Risks.Trusted)
									{
										entry2.oListViewItem.Checked = true;
										this.countdetections++;
									}
									if (!this.browser.IsDisposed)
									{
										this.browser.listViewItems.Invoke(new MethodInvoker(entry2.AddToList));
									}
									list.Add(key);
								}
							}
							// The new tab page is listed like a home page, under its own group.
							string newTabURL = InternetExplorer.getNewTabURL();
							// The URL is passed as both the address and the tag object, with an
							// empty source. The Chrome branch passes a NewTab object instead.
							this.AddNewTab(newTabURL, "", newTabURL);
						}
						else if (this.browser.WebBrowser == WebBrowsers.FIREFOX)
						{
							this.browser.SetProgress(10);
							Thread.Sleep(100);
							// Firefox yields a single default home page. It is not checked against
							// or added to `list`, so it cannot suppress a search plugin.
							string defHPUrl = Firefox.getDefHPUrl();
							if (defHPUrl.Length > 0 && !string.IsNullOrWhiteSpace(defHPUrl) && defHPUrl.Length > 0)
							{
								FirefoxHomePageEntry entry3 = new FirefoxHomePageEntry();
								entry3.owner = this;
								string s3 = "";
								string s4 = "";
								// As in the other stages, only the second out string (s4) is read,
								// to choose the text prefix.
								ScanObject.Risks risks3 = SignatureManager.getRisk_Provider(defHPUrl, out s3, out s4);
								entry3.oListViewItem = new ListViewItem(this.browser.listViewItems.Groups[EncodedStrings.Get(9808)]);
								entry3.oListViewItem.Text = (risks3 != ScanObject.Risks.Trusted) ? ((s4 == EncodedStrings.Get(50710) || s4 == EncodedStrings.Get(50844)) ? (EncodedStrings.Get(160580) + defHPUrl + EncodedStrings.Get(1492)) : (EncodedStrings.Get(160542) + defHPUrl + EncodedStrings.Get(1492))) : defHPUrl;
								entry3.oListViewItem.SubItems.Add((risks3 == ScanObject.Risks.Risky || risks3 == ScanObject.Risks.Suspicious) ? EncodedStrings.Get(12234) : ((risks3 == ScanObject.Risks.Unknown) ? EncodedStrings.Get(12278) : ""));
								entry3.oListViewItem.Tag = defHPUrl;
								entry3.oListViewItem.ToolTipText = EncodedStrings.Get(160638) + Environment.NewLine + EncodedStrings.Get(160672) + defHPUrl;
								if (risks3 != ScanObject.Risks.Trusted)
								{
									entry3.oListViewItem.Checked = true;
									this.countdetections++;
								}
								if (!this.browser.IsDisposed)
								{
									this.browser.listViewItems.Invoke(new MethodInvoker(entry3.AddToList));
								}
							}
							this.browser.SetProgress(20);
							Thread.Sleep(100);
							List<Firefox.SearchPlugin> searchPlugins = Firefox.getSearchPlugins();
							if (searchPlugins != null && searchPlugins.Count > 0)
							{
								foreach (Firefox.SearchPlugin plugin in searchPlugins)
								{
									// Name fallbacks in order: ShortName, then Description, then
									// the domain of Template, then the domain of SearchForm.
									string name = (plugin.ShortName.Length > 0) ? plugin.ShortName : plugin.Description;
									if (name.Length == 0)
									{
										name = GetDomain(plugin.Template);
									}
									if (name.Length == 0)
									{
										name = GetDomain(plugin.SearchForm);
									}
									if (list.Contains(name))
									{
										continue;
									}
									// Taken together with the two whitespace tests after it, a
									// plugin is listed only when both XML and SearchForm contain
									// non-whitespace text.
									if (plugin.XML.Length <= 0 && plugin.SearchForm.Length <= 5)
									{
										continue;
									}
									if (string.IsNullOrWhiteSpace(plugin.XML))
									{
										continue;
									}
									if (string.IsNullOrWhiteSpace(plugin.SearchForm))
									{
										continue;
									}
									FirefoxSearchPluginEntry entry4 = new FirefoxSearchPluginEntry();
									entry4.owner = this;
									string empty3 = "";
									string s5 = "";
									// Template is rated first. Only when it comes back
									// Risks.Trusted is SearchForm rated too, so either URL can
									// flag the plugin. The second call overwrites s5, and the
									// prefix is then chosen from it.
									ScanObject.Risks risks4 = SignatureManager.getRisk_Provider(plugin.Template, out empty3, out s5);
									if (risks4 == ScanObject.Risks.Trusted)
									{
										risks4 = SignatureManager.getRisk_Provider(plugin.SearchForm, out empty3, out s5);
									}
									entry4.oListViewItem = new ListViewItem(this.browser.listViewItems.Groups[EncodedStrings.Get(9906)]);
									// The shown URL is Template when it is non-empty, otherwise
									// SearchForm. Trusted rows read name+Get(1484)+url+Get(1492)
									// instead of the bare URL.
									entry4.oListViewItem.Text = (risks4 != ScanObject.Risks.Trusted) ? ((s5 == EncodedStrings.Get(50710) || s5 == EncodedStrings.Get(50844)) ? (EncodedStrings.Get(160580) + ((plugin.Template.Length > 0) ? plugin.Template : plugin.SearchForm) + EncodedStrings.Get(1492)) : (EncodedStrings.Get(160542) + ((plugin.Template.Length > 0) ? plugin.Template : plugin.SearchForm) + EncodedStrings.Get(1492))) : (name + EncodedStrings.Get(1484) + ((plugin.Template.Length > 0) ? plugin.Template : plugin.SearchForm) + EncodedStrings.Get(1492));
									entry4.oListViewItem.SubItems.Add((risks4 == ScanObject.Risks.Risky || risks4 == ScanObject.Risks.Suspicious) ? EncodedStrings.Get(12234) : ((risks4 == ScanObject.Risks.Unknown) ? EncodedStrings.Get(12278) : ""));
									entry4.oListViewItem.Tag = plugin;
									if (risks4 != ScanObject.Risks.Trusted)
									{
										entry4.oListViewItem.Checked = true;
										this.countdetections++;
									}
									// The template line is added only when Template is non-empty
									// and contains the SearchForm text.
									entry4.oListViewItem.ToolTipText = string.Concat(new string[]
									{
										EncodedStrings.Get(160784),
										(plugin.ShortName.Length > 0) ? (Environment.NewLine + EncodedStrings.Get(160726) + plugin.ShortName) : "",
										Environment.NewLine,
										EncodedStrings.Get(160672),
										plugin.SearchForm,
										plugin.IsDefault ? (Environment.NewLine + EncodedStrings.Get(160742)) : "",
										(plugin.Description.Length > 0) ? (Environment.NewLine + EncodedStrings.Get(160826) + plugin.Description) : "",
										(plugin.Template.Length > 0 && plugin.Template.Contains(plugin.SearchForm)) ? (Environment.NewLine + EncodedStrings.Get(160856) + plugin.Template) : ""
									});
									if (!this.browser.IsDisposed)
									{
										this.browser.listViewItems.Invoke(new MethodInvoker(entry4.AddToList));
									}
									// The de-duplication key is the resolved name, so two plugins
									// with the same ShortName give one row.
									list.Add(name);
								}
							}
							// The new tab page is listed like a home page, under its own group.
							string newTabURL = Firefox.getNewTabURL();
							this.AddNewTab(newTabURL, "", newTabURL);
						}
						else if (this.browser.WebBrowser == WebBrowsers.CHROME)
						{
							this.browser.SetProgress(10);
							Thread.Sleep(100);
							List<string> homePageURLs2 = Chrome.getHomePageURLs();
							if (homePageURLs2 != null && homePageURLs2.Count > 0)
							{
								foreach (string item2 in homePageURLs2)
								{
									if (list.Contains(item2))
									{
										continue;
									}
									if (item2.Length <= 0)
									{
										continue;
									}
									if (string.IsNullOrWhiteSpace(item2))
									{
										continue;
									}
									ChromeHomePageEntry entry5 = new ChromeHomePageEntry();
									entry5.owner = this;
									string s6 = "";
									string empty4 = "";
									// The out variables are named the other way round here, but
									// the second one (empty4) is still the one that picks the
									// prefix.
									ScanObject.Risks risks5 = SignatureManager.getRisk_Provider(item2, out s6, out empty4);
									entry5.oListViewItem = new ListViewItem(this.browser.listViewItems.Groups[EncodedStrings.Get(9808)]);
									entry5.oListViewItem.Text = (risks5 != ScanObject.Risks.Trusted) ? ((empty4 == EncodedStrings.Get(50710) || empty4 == EncodedStrings.Get(50844)) ? (EncodedStrings.Get(160580) + item2 + EncodedStrings.Get(1492)) : (EncodedStrings.Get(160542) + item2 + EncodedStrings.Get(1492))) : item2;
									entry5.oListViewItem.SubItems.Add((risks5 == ScanObject.Risks.Risky || risks5 == ScanObject.Risks.Suspicious) ? EncodedStrings.Get(12234) : ((risks5 == ScanObject.Risks.Unknown) ? EncodedStrings.Get(12278) : ""));
									entry5.oListViewItem.Tag = item2;
									entry5.oListViewItem.ToolTipText = EncodedStrings.Get(160638) + Environment.NewLine + EncodedStrings.Get(160672) + item2;
									if (risks5 != ScanObject.Risks.Trusted)
									{
										entry5.oListViewItem.Checked = true;
										this.countdetections++;
									}
									if (!this.browser.IsDisposed)
									{
										this.browser.listViewItems.Invoke(new MethodInvoker(entry5.AddToList));
									}
									list.Add(item2);
								}
							}
							this.browser.SetProgress(20);
							Thread.Sleep(100);
							List<Chrome.SearchProvider> searchProviders = Chrome.getSearchProviders();
							if (searchProviders != null && searchProviders.Count > 0)
							{
								foreach (Chrome.SearchProvider provider in searchProviders)
								{
									// Providers are de-duplicated by Name with no fallback.
									// Several providers with an empty Name therefore yield only
									// the first.
									if (list.Contains(provider.Name))
									{
										continue;
									}
									// With the whitespace tests that follow, a provider is listed
									// only when both SearchURL and SuggestURL contain
									// non-whitespace text. A provider without a suggest URL is
									// skipped.
									if (provider.SearchURL.Length <= 0 && provider.SuggestURL.Length <= 0)
									{
										continue;
									}
									if (string.IsNullOrWhiteSpace(provider.SearchURL))
									{
										continue;
									}
									if (string.IsNullOrWhiteSpace(provider.SuggestURL))
									{
										continue;
									}
									ChromeSearchProviderEntry entry6 = new ChromeSearchProviderEntry();
									entry6.owner = this;
									string s7 = "";
									string s8 = "";
									// Only SearchURL is rated. SuggestURL appears in the tooltip
									// but does not affect risk or checking.
									ScanObject.Risks risks6 = SignatureManager.getRisk_Provider(provider.SearchURL, out s7, out s8);
									entry6.oListViewItem = new ListViewItem(this.browser.listViewItems.Groups[EncodedStrings.Get(9906)]);
									entry6.oListViewItem.Text = (risks6 != ScanObject.Risks.Trusted) ? ((s8 == EncodedStrings.Get(50710) || s8 == EncodedStrings.Get(50844)) ? (EncodedStrings.Get(160580) + provider.SearchURL + EncodedStrings.Get(1492)) : (EncodedStrings.Get(160542) + provider.SearchURL + EncodedStrings.Get(1492))) : (provider.Name + EncodedStrings.Get(1484) + provider.SearchURL + EncodedStrings.Get(1492));
									entry6.oListViewItem.SubItems.Add((risks6 == ScanObject.Risks.Risky || risks6 == ScanObject.Risks.Suspicious) ? EncodedStrings.Get(12234) : ((risks6 == ScanObject.Risks.Unknown) ? EncodedStrings.Get(12278) : ""));
									entry6.oListViewItem.Tag = provider;
									if (risks6 != ScanObject.Risks.Trusted)
									{
										entry6.oListViewItem.Checked = true;
										this.countdetections++;
									}
									// The policy marker line appears only for providers with
									// IsPolicy set, and the suggest line only when SuggestURL is
									// non-empty.
									entry6.oListViewItem.ToolTipText = string.Concat(new string[]
									{
										EncodedStrings.Get(160880),
										(provider.Name.Length > 0) ? (Environment.NewLine + EncodedStrings.Get(160726) + provider.Name) : "",
										Environment.NewLine,
										EncodedStrings.Get(160672),
										provider.SearchURL,
										(provider.SuggestURL.Length > 0) ? (Environment.NewLine + EncodedStrings.Get(160926) + provider.SuggestURL) : "",
										provider.IsPolicy ? (Environment.NewLine + EncodedStrings.Get(160956)) : ""
									});
									if (!this.browser.IsDisposed)
									{
										this.browser.listViewItems.Invoke(new MethodInvoker(entry6.AddToList));
									}
									list.Add(provider.Name);
								}
							}
							// Chrome can report several new tab entries. Each one passes its URL,
							// its Source and the NewTab object itself.
							foreach (Chrome.NewTab newTab in Chrome.getNewTabs())
							{
								this.AddNewTab(newTab.URL, newTab.Source, newTab);
							}
						}
						else if (this.browser.WebBrowser == WebBrowsers.EDGE)
						{
							// Edge reports 20, 40 and 60 for its three stages. The ASEP pass then
							// sets 40 again.
							this.browser.SetProgress(20);
							Thread.Sleep(100);
							List<string> homePageURLs3 = MicrosoftEdge.getHomePageURLs();
							if (homePageURLs3 != null && homePageURLs3.Count > 0)
							{
								foreach (string item3 in homePageURLs3)
								{
									if (list.Contains(item3))
									{
										continue;
									}
									if (item3.Length <= 0)
									{
										continue;
									}
									if (string.IsNullOrWhiteSpace(item3))
									{
										continue;
									}
									EdgeHomePageEntry entry7 = new EdgeHomePageEntry();
									entry7.owner = this;
									string s9 = "";
									string s10 = "";
									ScanObject.Risks risks7 = SignatureManager.getRisk_Provider(item3, out s9, out s10);
									entry7.oListViewItem = new ListViewItem(this.browser.listViewItems.Groups[EncodedStrings.Get(9808)]);
									// A Risks.Trusted URL that equals one encoded value exactly
									// (ordinal, case-sensitive) is shown as another encoded text.
									// Every other Trusted URL is shown as is, and non-Trusted URLs
									// are wrapped as in the other stages.
									entry7.oListViewItem.Text = (risks7 == ScanObject.Risks.Trusted) ? (string.Equals(item3, EncodedStrings.Get(160994)) ? EncodedStrings.Get(161020) : item3) : ((s10 == EncodedStrings.Get(50710) || s10 == EncodedStrings.Get(50844)) ? (EncodedStrings.Get(160580) + item3 + EncodedStrings.Get(1492)) : (EncodedStrings.Get(160542) + item3 + EncodedStrings.Get(1492)));
									entry7.oListViewItem.SubItems.Add((risks7 == ScanObject.Risks.Risky || risks7 == ScanObject.Risks.Suspicious) ? EncodedStrings.Get(12234) : ((risks7 == ScanObject.Risks.Unknown) ? EncodedStrings.Get(12278) : ""));
									entry7.oListViewItem.Tag = item3;
									entry7.oListViewItem.ToolTipText = EncodedStrings.Get(160638) + Environment.NewLine + EncodedStrings.Get(160672) + item3;
									if (risks7 != ScanObject.Risks.Trusted)
									{
										entry7.oListViewItem.Checked = true;
										this.countdetections++;
									}
									if (!this.browser.IsDisposed)
									{
										this.browser.listViewItems.Invoke(new MethodInvoker(entry7.AddToList));
									}
									list.Add(item3);
								}
							}
							this.browser.SetProgress(40);
							Thread.Sleep(100);
							// The default home page is handled on its own. It is neither checked
							// against nor added to `list`, so it can also appear as one of the
							// home page rows above.
							string defHpURL = MicrosoftEdge.getDefHPUrl();
							if (defHpURL.Length > 0 && !string.IsNullOrWhiteSpace(defHpURL) && defHpURL.Length > 0)
							{
								EdgeDefaultHomePageEntry entry8 = new EdgeDefaultHomePageEntry();
								entry8.owner = this;
								string s11 = "";
								string s12 = "";
								ScanObject.Risks risks8 = SignatureManager.getRisk_Provider(defHpURL, out s11, out s12);
								entry8.oListViewItem = new ListViewItem(this.browser.listViewItems.Groups[EncodedStrings.Get(9808)]);
								entry8.oListViewItem.Text = (risks8 != ScanObject.Risks.Trusted) ? ((s12 == EncodedStrings.Get(50710) || s12 == EncodedStrings.Get(50844)) ? (EncodedStrings.Get(160580) + defHpURL + EncodedStrings.Get(1492)) : (EncodedStrings.Get(160542) + defHpURL + EncodedStrings.Get(1492))) : defHpURL;
								entry8.oListViewItem.SubItems.Add((risks8 == ScanObject.Risks.Risky || risks8 == ScanObject.Risks.Suspicious) ? EncodedStrings.Get(12234) : ((risks8 == ScanObject.Risks.Unknown) ? EncodedStrings.Get(12278) : ""));
								entry8.oListViewItem.Tag = defHpURL;
								// The tooltip heading differs from the other home page rows
								// (161086 rather than 160638), which keeps this row
								// distinguishable in the same group.
								entry8.oListViewItem.ToolTipText = EncodedStrings.Get(161086) + Environment.NewLine + EncodedStrings.Get(160672) + defHpURL;
								if (risks8 != ScanObject.Risks.Trusted)
								{
									entry8.oListViewItem.Checked = true;
									this.countdetections++;
								}
								if (!this.browser.IsDisposed)
								{
									this.browser.listViewItems.Invoke(new MethodInvoker(entry8.AddToList));
								}
							}
							this.browser.SetProgress(60);
							Thread.Sleep(100);
							List<MicrosoftEdge.SearchScope> searchScopes2 = MicrosoftEdge.getSearchScopes();
							if (searchScopes2 != null && searchScopes2.Count > 0)
							{
								foreach (MicrosoftEdge.SearchScope scope2 in searchScopes2)
								{
									// Edge scopes are de-duplicated by URL, not by name. An empty
									// URL is rejected before the lookup.
									if (scope2.URL.Length <= 0)
									{
										continue;
									}
									if (list.Contains(scope2.URL))
									{
										continue;
									}
									if (string.IsNullOrWhiteSpace(scope2.URL))
									{
										continue;
									}
									EdgeSearchScopeEntry entry9 = new EdgeSearchScopeEntry();
									entry9.owner = this;
									string s13 = "";
									string s14 = "";
									ScanObject.Risks risks9 = SignatureManager.getRisk_Provider(scope2.URL, out s13, out s14);
									entry9.oListViewItem = new ListViewItem(this.browser.listViewItems.Groups[EncodedStrings.Get(9906)]);
									// Trusted rows read Name+Get(1484)+URL+Get(1492). Other rows
									// show the wrapped URL with no name.
									entry9.oListViewItem.Text = (risks9 != ScanObject.Risks.Trusted) ? ((s14 == EncodedStrings.Get(50710) || s14 == EncodedStrings.Get(50844)) ? (EncodedStrings.Get(160580) + scope2.URL + EncodedStrings.Get(1492)) : (EncodedStrings.Get(160542) + scope2.URL + EncodedStrings.Get(1492))) : (scope2.Name + EncodedStrings.Get(1484) + scope2.URL + EncodedStrings.Get(1492));
									entry9.oListViewItem.SubItems.Add((risks9 == ScanObject.Risks.Risky || risks9 == ScanObject.Risks.Suspicious) ? EncodedStrings.Get(12234) : ((risks9 == ScanObject.Risks.Unknown) ? EncodedStrings.Get(12278) : ""));
									entry9.oListViewItem.Tag = scope2;
									if (risks9 != ScanObject.Risks.Trusted)
									{
										entry9.oListViewItem.Checked = true;
										this.countdetections++;
									}
									// The default marker here uses 161124 rather than the 160742
									// used for IE scopes.
									entry9.oListViewItem.ToolTipText = string.Concat(new string[]
									{
										EncodedStrings.Get(160686),
										(scope2.Name.Length > 0) ? (Environment.NewLine + EncodedStrings.Get(160726) + scope2.Name) : "",
										Environment.NewLine,
										EncodedStrings.Get(160672),
										scope2.URL,
										scope2.IsDefault ? (Environment.NewLine + EncodedStrings.Get(161124)) : ""
									});
									if (!this.browser.IsDisposed)
									{
										this.browser.listViewItems.Invoke(new MethodInvoker(entry9.AddToList));
									}
									list.Add(scope2.URL);
								}
							}
						}
						// The ASEP pass runs for any browser value with a non-null, non-empty name
						// list in ASEPs, including a browser outside the four branches above.
						if (this.ASEPs.ContainsKey(this.browser.WebBrowser) && this.ASEPs[this.browser.WebBrowser] != null && this.ASEPs[this.browser.WebBrowser].Count > 0)
						{
							// The ShowProgress delegate is created on first use and then reused
							// for every later ASEP name.
							MethodInvoker showProgress = null;
							AsepProgress progress = new AsepProgress();
							progress.owner = this;
							this.browser.SetProgress(40);
							Thread.Sleep(100);
							List<ASEPObject> list2 = null;
							int num12 = 0;
							progress.asepindex = 0;
							// `list` is replaced, so ASEP labels are de-duplicated only against
							// other ASEP labels and not against URLs or search names.
							list = new List<string>();
							foreach (string asep in this.ASEPs[this.browser.WebBrowser])
							{
								// Each ASEP name has its own try block. A failure is logged at the
								// bottom of the loop, and the scan moves on to the next name.
								try
								{
									// Disposal ends the whole ASEP loop. It is tested again after
									// the lookup below, since the lookup runs on this thread while
									// the control may be closing.
									if (this.browser.IsDisposed)
									{
										break;
									}
									// A new list for each name, filled by reference with every
									// object that matches the name. The first argument is passed
									// as an empty string.
									list2 = new List<ASEPObject>();
									Reason.rsEngine.ASEPs.getASEPMatchingResourceObjects("", asep, ref list2);
									if (this.browser.IsDisposed)
									{
										break;
									}
									// Incremented before ShowProgress runs, so the first call sees
									// 1 and the last sees the number of names processed.
									progress.asepindex++;
									if (!this.browser.IsDisposed)
									{
										if (showProgress == null)
										{
											showProgress = new MethodInvoker(progress.ShowProgress);
										}
										this.browser.pictLoading.Invoke(showProgress);
									}
									foreach (ASEPObject item4 in list2)
									{
										// By default the label is DisplayName and the tooltip
										// starts with the ASEP title. The kind-specific branches
										// below may replace both or set skip.
										bool skip = false;
										string text = item4.DisplayName;
										string text2 = GetAsepTitle(item4.ASEP);
										// Objects are grouped by lowercased file path. Only the
										// first object for a path gets a row, and later ones are
										// added to its group and skipped. The dictionary lives on
										// `browser` and this method only adds to it, so a path
										// already present from an earlier fill also suppresses the
										// row.
										string pathKey = item4.FilePath.ToLower();
										if (this.browser.ASEPPathObjetcs.ContainsKey(pathKey))
										{
											this.browser.ASEPPathObjetcs[pathKey].Add(item4);
											skip = true;
										}
										else
										{
											this.browser.ASEPPathObjetcs.Add(pathKey, new List<ASEPObject> { item4 });
										}
										if (skip)
										{
											continue;
										}
										// For this kind, a match in the global lists by file path,
										// or by DisplayName or Data1 longer than one character,
										// skips the row. The label becomes Data1. A label already
										// used gets the CLSID appended inside the 1484/1492
										// wrapper, e.g. a second "X" becomes
										// "X"+Get(1484)+CLSID+Get(1492).
										if (item4.ASEP == EncodedStrings.Get(2428))
										{
											item4.FileObject = new FileObject(item4.FilePath);
											if (Program.IsInGlobalList(item4.FileObject.FilePath, globalLists, false))
											{
												skip = true;
											}
											if (item4.DisplayName.Length > 1 && globalLists.Contains(item4.DisplayName.ToLower()))
											{
												skip = true;
											}
											if (item4.Data1.Length > 1 && globalLists.Contains(item4.Data1.ToLower()))
											{
												skip = true;
											}
											text = item4.Data1;
											if (list.Contains(text))
											{
												text = text + EncodedStrings.Get(1484) + item4.CLSID + EncodedStrings.Get(1492);
											}
											text2 = string.Concat(new string[]
											{
												text2,
												Environment.NewLine,
												EncodedStrings.Get(160726),
												item4.Data1,
												Environment.NewLine,
												(item4.Data2.Length > 0) ? (EncodedStrings.Get(160826) + item4.Data2) : ""
											});
										}
										else if (item4.ASEP == EncodedStrings.Get(2476))
										{
											// When the file exists, the label is ProductName, or
											// else FileDescription, followed by an optional
											// publisher and the file name in the wrapper. If both
											// are empty, DisplayName stays. When the file is
											// missing, Data1 is used. A repeated label is skipped
											// rather than given a CLSID.
											if (File.Exists(item4.FilePath))
											{
												item4.FileObject = new FileObject(item4.FilePath);
												if (item4.FileObject != null && GetProductName(item4.FileObject).Length > 0)
												{
													text = string.Concat(new string[]
													{
														GetProductName(item4.FileObject),
														(item4.FileObject.FilePublisher.Length > 0) ? (EncodedStrings.Get(161152) + item4.FileObject.FilePublisher) : "",
														EncodedStrings.Get(1484),
														item4.FileObject.FileName,
														EncodedStrings.Get(1492)
													});
												}
												else if (item4.FileObject != null && GetFileDescription(item4.FileObject).Length > 0)
												{
													text = string.Concat(new string[]
													{
														GetFileDescription(item4.FileObject),
														(item4.FileObject.FilePublisher.Length > 0) ? (EncodedStrings.Get(161152) + item4.FileObject.FilePublisher) : "",
														EncodedStrings.Get(1484),
														item4.FileObject.FileName,
														EncodedStrings.Get(1492)
													});
												}
											}
											else
											{
												text = item4.Data1;
											}
											if (list.Contains(text))
											{
												skip = true;
											}
										}
										else if (item4.ASEP == EncodedStrings.Get(2284))
										{
											// Same global-list exclusions as above. The label is
											// Data1 plus Data2 after the 161152 separator. A
											// repeated label whose CLSID differs gets the CLSID
											// appended. Otherwise, including every first
											// occurrence, the 161164 suffix is appended.
											if (Program.IsInGlobalList(item4.FilePath, globalLists, false))
											{
												skip = true;
											}
											if (item4.DisplayName.Length > 1 && globalLists.Contains(item4.DisplayName.ToLower()))
											{
												skip = true;
											}
											if (item4.Data1.Length > 1 && globalLists.Contains(item4.Data1.ToLower()))
											{
												skip = true;
											}
											text = item4.Data1 + ((item4.Data2.Length > 0) ? (EncodedStrings.Get(161152) + item4.Data2) : "");
											if (list.Contains(text) && !string.Equals(item4.CLSID, text))
											{
												text = text + EncodedStrings.Get(1484) + item4.CLSID + EncodedStrings.Get(1492);
											}
											else
											{
												text = text + EncodedStrings.Get(161164);
											}
											text2 = string.Concat(new string[]
											{
												text2,
												Environment.NewLine,
												EncodedStrings.Get(160726),
												item4.Data1,
												Environment.NewLine,
												(item4.Data3.Length > 0) ? (EncodedStrings.Get(160826) + item4.Data3) : "",
												Environment.NewLine,
												(item4.Data2.Length > 0) ? (EncodedStrings.Get(161192) + item4.Data2) : ""
											});
										}
										else if (item4.ASEP == EncodedStrings.Get(2398))
										{
											// No global-list checks for this kind. CLSID handling
											// is the same as above, and the 161228 suffix is added
											// unless the lowercased label already ends with the
											// 161214 value.
											text = item4.Data1 + ((item4.Data2.Length > 0) ? (EncodedStrings.Get(161152) + item4.Data2) : "");
											if (list.Contains(text) && !string.Equals(item4.CLSID, text))
											{
												text = text + EncodedStrings.Get(1484) + item4.CLSID + EncodedStrings.Get(1492);
											}
											if (!text.ToLower().EndsWith(EncodedStrings.Get(161214)))
											{
												text = text + EncodedStrings.Get(161228);
											}
											text2 = string.Concat(new string[]
											{
												text2,
												Environment.NewLine,
												EncodedStrings.Get(160726),
												item4.Data1,
												Environment.NewLine,
												(item4.Data3.Length > 0) ? (EncodedStrings.Get(160826) + item4.Data3) : "",
												Environment.NewLine,
												(item4.Data2.Length > 0) ? (EncodedStrings.Get(161192) + item4.Data2) : ""
											});
										}
										else if (item4.ASEP == EncodedStrings.Get(2322))
										{
											// product keeps whichever file name source was used,
											// so the tooltip can fall back to it when Data1 is
											// empty. A missing file labels the row with
											// DisplayName.
											string product = "";
											if (File.Exists(item4.FilePath))
											{
												item4.FileObject = new FileObject(item4.FilePath);
												if (item4.FileObject != null && GetProductName(item4.FileObject).Length > 0)
												{
													product = GetProductName(item4.FileObject);
													text = string.Concat(new string[]
													{
														GetProductName(item4.FileObject),
														(item4.FileObject.FilePublisher.Length > 0) ? (EncodedStrings.Get(161152) + item4.FileObject.FilePublisher) : "",
														EncodedStrings.Get(1484),
														item4.FileObject.FileName,
														EncodedStrings.Get(1492)
													});
												}
												else if (item4.FileObject != null && GetFileDescription(item4.FileObject).Length > 0)
												{
													product = GetFileDescription(item4.FileObject);
													text = string.Concat(new string[]
													{
														GetFileDescription(item4.FileObject),
														(item4.FileObject.FilePublisher.Length > 0) ? (EncodedStrings.Get(161152) + item4.FileObject.FilePublisher) : "",
														EncodedStrings.Get(1484),
														item4.FileObject.FileName,
														EncodedStrings.Get(1492)
													});
												}
											}
											else
											{
												text = item4.DisplayName;
											}
											if (item4.Data1.Length > 0)
											{
												text2 = string.Concat(new string[]
												{
													text2,
													Environment.NewLine,
													EncodedStrings.Get(160726),
													item4.Data1,
													Environment.NewLine
												});
											}
											else if (product.Length > 0)
											{
												text2 = string.Concat(new string[]
												{
													text2,
													Environment.NewLine,
													EncodedStrings.Get(160726),
													product,
													Environment.NewLine
												});
											}
											if (list.Contains(text))
											{
												skip = true;
											}
										}
										else if (item4.ASEP == EncodedStrings.Get(2354))
										{
											// Skipped when the path is in the global lists or when
											// Data2 or Data3 is whitespace only. Otherwise the
											// default label and tooltip are kept.
											if (Program.IsInGlobalList(item4.FilePath, globalLists, false))
											{
												skip = true;
											}
											else if (string.IsNullOrWhiteSpace(item4.Data2))
											{
												skip = true;
											}
											else if (string.IsNullOrWhiteSpace(item4.Data3))
											{
												skip = true;
											}
										}
										else if (item4.ASEP == EncodedStrings.Get(2006) || item4.ASEP == EncodedStrings.Get(2144) || item4.ASEP == EncodedStrings.Get(2178) || item4.ASEP == EncodedStrings.Get(2254) || item4.ASEP == EncodedStrings.Get(2082))
										{
											// Shared by five kinds. The label is CLSIDName, with
											// Data1 in the wrapper when present. The CLSID line is
											// added only when CLSIDName is non-empty.
											text = item4.CLSIDName + ((item4.Data1.Length > 0) ? (EncodedStrings.Get(1484) + item4.Data1 + EncodedStrings.Get(1492)) : "");
											text2 = string.Concat(text2, (item4.Data1.Length > 0) ? (Environment.NewLine + EncodedStrings.Get(160726) + item4.Data1) : "", (item4.CLSIDName.Length > 0) ? (Environment.NewLine + EncodedStrings.Get(161248) + item4.CLSIDName) : "", (item4.CLSIDName.Length > 0) ? (Environment.NewLine + EncodedStrings.Get(161276) + item4.CLSID) : "");
										}
										else if (item4.ASEP == EncodedStrings.Get(2054))
										{
											// The label falls back from CLSIDName to the file
											// title, then to the path display name. The next
											// branch repeats this logic for a different kind.
											text = (item4.CLSIDName.Length > 0) ? item4.CLSIDName : ((GetFileTitle(item4.FilePath).Length > 0) ? GetFileTitle(item4.FilePath) : GetPathDisplayName(item4.FilePath));
											text2 = text2 + ((item4.CLSIDName.Length > 0) ? (Environment.NewLine + EncodedStrings.Get(161276) + item4.CLSID) : "");
										}
										else if (item4.ASEP == EncodedStrings.Get(2218))
										{
											text = (item4.CLSIDName.Length > 0) ? item4.CLSIDName : ((GetFileTitle(item4.FilePath).Length > 0) ? GetFileTitle(item4.FilePath) : GetPathDisplayName(item4.FilePath));
											text2 = text2 + ((item4.CLSIDName.Length > 0) ? (Environment.NewLine + EncodedStrings.Get(161276) + item4.CLSID) : "");
										}
										else if (item4.ASEP == EncodedStrings.Get(2022))
										{
											// The label is CLSIDName even when it is empty. The
											// tooltip lines depend on CLSIDName being non-empty.
											text = item4.CLSIDName;
											text2 = string.Concat(new string[]
											{
												text2,
												Environment.NewLine,
												(item4.CLSIDName.Length > 0) ? (EncodedStrings.Get(161248) + item4.CLSIDName) : "",
												Environment.NewLine,
												(item4.CLSIDName.Length > 0) ? (EncodedStrings.Get(161276) + item4.CLSID) : ""
											});
										}
										else if (item4.ASEP == EncodedStrings.Get(2122))
										{
											// Same file-based labelling as the earlier branch,
											// except that a missing file falls back to DisplayName
											// instead of Data1.
											if (File.Exists(item4.FilePath))
											{
												item4.FileObject = new FileObject(item4.FilePath);
												if (item4.FileObject != null && GetProductName(item4.FileObject).Length > 0)
												{
													text = string.Concat(new string[]
													{
														GetProductName(item4.FileObject),
														(item4.FileObject.FilePublisher.Length > 0) ? (EncodedStrings.Get(161152) + item4.FileObject.FilePublisher) : "",
														EncodedStrings.Get(1484),
														item4.FileObject.FileName,
														EncodedStrings.Get(1492)
													});
												}
												else if (item4.FileObject != null && GetFileDescription(item4.FileObject).Length > 0)
												{
													text = string.Concat(new string[]
													{
														GetFileDescription(item4.FileObject),
														(item4.FileObject.FilePublisher.Length > 0) ? (EncodedStrings.Get(161152) + item4.FileObject.FilePublisher) : "",
														EncodedStrings.Get(1484),
														item4.FileObject.FileName,
														EncodedStrings.Get(1492)
													});
												}
											}
											else
											{
												text = item4.DisplayName;
											}
											if (list.Contains(text))
											{
												skip = true;
											}
										}
										// The path line is appended before the skip test, so it is
										// built even for rows that end up dropped.
										text2 = text2 + Environment.NewLine + EncodedStrings.Get(161294) + FormatPath(item4.FilePath);
										// An object whose ASEP field is not one of the names
										// configured for this browser is dropped, even though the
										// lookup above returned it for a configured name.
										if (!skip && !this.ASEPs[this.browser.WebBrowser].Contains(item4.ASEP))
										{
											skip = true;
										}
										if (skip)
										{
											continue;
										}
										AsepEntry entry10 = new AsepEntry();
										entry10.progress = progress;
										entry10.owner = this;
										// Kinds that did not build a FileObject get one here, and
										// only these also get a ScanObject when GetScanTarget
										// returns text. FileObjects built in the branches above do
										// not get a ScanObject in this method.
										if (item4.FileObject == null && item4.FilePath.Length > 0)
										{
											item4.FileObject = new FileObject(item4.FilePath);
											if (item4.FileObject != null && GetScanTarget(item4.FileObject).Length > 0)
											{
												item4.FileObject.ScanObject = new ScanObject(GetScanTarget(item4.FileObject));
											}
										}
										// The company name is appended after the 161152 separator
										// unless the label already ends with the separator or with
										// that name. Example: label L and company C give
										// L+Get(161152)+C.
										if (item4.FileObject != null && GetCompanyName(item4.FileObject).Length > 0 && !text.EndsWith(EncodedStrings.Get(161152)) && !text.EndsWith(GetCompanyName(item4.FileObject)))
										{
											text = text + EncodedStrings.Get(161152) + GetCompanyName(item4.FileObject);
										}
										// The score drops to 0 when IsTrustedFile accepts the
										// path, when the path is in the global lists, or when the
										// lowercased DisplayName is in them.
										int score = GetRiskScore(item4);
										if (item4.FileObject != null)
										{
											if ((item4.FileObject.FilePath.Length > 0 && IsTrustedFile(item4.FileObject.FilePath, false)) || Program.IsInGlobalList(item4.FileObject.FilePath, globalLists, false) || (item4.DisplayName.Length > 0 && globalLists.Contains(item4.DisplayName.ToLower())))
											{
												score = 0;
											}
										}
										// Thresholds: above 70 gives 12234, 51–70 gives 12278,
										// 31–50 gives 12336, and 30 or less leaves the level
										// empty. Example: 70 maps to 12278 and 30 gives no level.
										string level = "";
										if (score > 70)
										{
											level = EncodedStrings.Get(12234);
										}
										else if (score > 50)
										{
											level = EncodedStrings.Get(12278);
										}
										else if (score > 30)
										{
											level = EncodedStrings.Get(12336);
										}
										// Each level appends its own localized paragraph after a
										// blank line. The blank line is reduced by the Replace
										// below.
										if (level == EncodedStrings.Get(12234))
										{
											text2 = text2 + Environment.NewLine + Environment.NewLine + Localize(EncodedStrings.Get(161318), EncodedStrings.Get(161362));
										}
										else if (level == EncodedStrings.Get(12278))
										{
											text2 = text2 + Environment.NewLine + Environment.NewLine + Localize(EncodedStrings.Get(161596), EncodedStrings.Get(161644));
										}
										else if (level == EncodedStrings.Get(12336))
										{
											text2 = text2 + Environment.NewLine + Environment.NewLine + Localize(EncodedStrings.Get(161888), EncodedStrings.Get(161930));
										}
										entry10.oListViewItem = new ListViewItem(this.browser.listViewItems.Groups[EncodedStrings.Get(10024)]);
										entry10.oListViewItem.Text = text;
										entry10.oListViewItem.SubItems.Add(level);
										// A single Replace pass turns each pair of newlines into
										// one. This removes the blank lines left by empty optional
										// parts, but three newlines in a row still leave two.
										entry10.oListViewItem.ToolTipText = text2.Replace(Environment.NewLine + Environment.NewLine, Environment.NewLine);
										entry10.oListViewItem.Tag = item4;
										// A row starts checked, and counts as a detection, exactly
										// when it has a level, i.e. a score above 30.
										if (level.Length > 0)
										{
											entry10.oListViewItem.Checked = true;
											this.countdetections++;
										}
										if (!this.browser.IsDisposed)
										{
											this.browser.listViewItems.Invoke(new MethodInvoker(entry10.AddToList));
										}
										num12++;
										list.Add(text);
									}
								}
								catch (Exception ex7)
								{
									// The failure is logged and the loop moves on to the next ASEP
									// name. Rows already added for this name stay in the list.
									LogError(EncodedStrings.Get(92), EncodedStrings.Get(162222), EncodedStrings.Get(10408), EncodedStrings.Get(162274), ex7);
								}
							}
						}
						// Reached only when no exception escaped. After a failure didload keeps
						// its earlier value and progress never reaches 100.
						this.browser.SetProgress(100);
						this.browser.didload = true;
						this.browser.loading = false;
					}
					catch (Exception ex)
					{
						// Logs and swallows the exception. The finally block still restores the
						// UI.
						LogError(EncodedStrings.Get(92), EncodedStrings.Get(10168), EncodedStrings.Get(10408), EncodedStrings.Get(62690), ex);
					}
				}
				finally
				{
					// Each UI update is guarded and invoked separately. Invoke waits for the UI
					// thread, so all four updates finish before the method returns.
					if (!this.browser.IsDisposed)
					{
						this.browser.listViewItems.Invoke(new MethodInvoker(delegate
						{
							this.browser.listViewItems.Enabled = true;
						}));
					}
					if (!this.browser.IsDisposed)
					{
						this.browser.pictLoading.Invoke(new MethodInvoker(delegate
						{
							this.browser.pictLoading.Visible = false;
						}));
					}
					if (!this.browser.IsDisposed)
					{
						this.browser.lblCheckedDetails.Invoke(new MethodInvoker(delegate
						{
							this.browser.lblCheckedDetails.Visible = true;
						}));
					}
					if (!this.browser.IsDisposed)
					{
						this.browser.cmdRemove.Invoke(new MethodInvoker(delegate
						{
							this.browser.cmdRemove.Enabled = true;
							// countdetections is only ever incremented in this method, never
							// reset, so any checked row found through this scanner object selects
							// the alert style.
							if (this.countdetections > 0)
							{
								SetButtonStyle(this.browser.cmdRemove, GetAlertStyle());
							}
							else
							{
								SetButtonStyle(this.browser.cmdRemove, GetDefaultStyle());
							}
						}));
					}
					// Cleared here as well so the flag is false even when the scan threw before
					// reaching the normal completion code.
					this.browser.loading = false;
				}
			}
		}
	}
}
