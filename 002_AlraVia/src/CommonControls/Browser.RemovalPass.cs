/*
 * Removes the browser settings the user checked in the list. It runs off the UI thread and sends
 * every control change back through invoke helpers. RemoveCheckedItems walks the list items and,
 * for the browser named in `request`, closes that browser's processes first. It then undoes the
 * home page, search or new-tab entry, or quarantines the startup entries, that each item's group
 * and Tag describe. After each item it removes the row and advances progress. After the loop it
 * may reset the browser, re-enables the controls and raises the finished notification. The
 * `request`, `removedhomepage` and `removedsearch` fields are shared with the rest of
 * RemovalWorker, and the small static wrappers below carry out the single calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Reason;
using Reason.rsEngine;
using AlraVia.Managers;
using Reason.rsEngine.Utilities;
using static Reason.rsEngine.Utilities.WebBrowserUtils;

namespace AlraVia.CommonControls
{
	internal partial class Browser : System.Windows.Forms.UserControl
	{
		private sealed partial class RemovalWorker
		{
			/// <summary>
			/// The state argument is never read; the signature fits a WaitCallback, so the method
			/// can be queued as is.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public void RemoveCheckedItems(object ignoredState)
			{
				// The outer finally pairs with SetBusy(true) below, so the busy flag is cleared
				// even if the logging in the catch throws.
				try
				{
					try
					{
						// Built on first use and reused for every later item, so only one progress
						// delegate exists per pass.
						MethodInvoker updateProgress = null;
						// One ProgressState is shared by all items and starts its item counter at
						// 0.
						ProgressState progress = new ProgressState();
						progress.owner = this;
						progress.state = request;
						SetBusy(true);
						progress.item = 0;
						// Each item has its own try/catch, so a failure is logged and the loop
						// moves on to the next item.
						foreach (ListViewItem current in ListViewItems)
						{
							// A new ItemState per item means the RemoveItem delegate queued to the
							// UI thread keeps this exact item, not whatever the loop has moved on
							// to.
							ItemState itemState = new ItemState();
							itemState.progress = progress;
							itemState.owner = this;
							itemState.state = request;
							itemState.oListViewItem = current;
							try
							{
								// Adds 50 ms per item, so a pass over 20 items spends about one
								// second sleeping.
								Sleep(50);
								if (request.browser.WebBrowser == WebBrowsers.InternetExplorer)
								{
									// The browser is closed again on every item, including startup
									// items, before any of its settings are touched.
									KillProcessByFilePath(GetInternetExplorerPath(), true, false);
									// The three group checks are separate ifs, not else-ifs. An
									// item with no Group or a null Tag matches none of them.
									if (GetGroup(itemState.oListViewItem) != null && StringEquals(GetGroupName(GetGroup(itemState.oListViewItem)), GroupHomepages) && GetTag(itemState.oListViewItem) != null)
									{
										string homePage = GetTag(itemState.oListViewItem).ToString();
										DeleteInternetExplorerHomePage(homePage);
										AddEventLog(new Reason.rsEngine.EventLogManager.EventLog("删除", homePage, "Internet Explorer", "浏览器主页", 0, 0, 0, 0, 0, 0, 0, (string)GetCurrentVersion()));
										// The flag is only ever set to true here, so one removal
										// leaves it true for the rest of the pass.
										removedhomepage = true;
									}
									// The type test guards the cast below. A Tag of another type
									// in this group is skipped without a log entry.
									if (GetGroup(itemState.oListViewItem) != null && StringEquals(GetGroupName(GetGroup(itemState.oListViewItem)), GroupSearches) && GetTag(itemState.oListViewItem) != null && GetTag(itemState.oListViewItem) is Reason.rsEngine.Utilities.WebBrowserUtils.InternetExplorer.SearchScope)
									{
										Reason.rsEngine.Utilities.WebBrowserUtils.InternetExplorer.SearchScope searchScope = (Reason.rsEngine.Utilities.WebBrowserUtils.InternetExplorer.SearchScope)GetTag(itemState.oListViewItem);
										// The scope is deleted by its ID but logged by its URL.
										DeleteInternetExplorerSearchScope(searchScope.ID);
										AddEventLog(new Reason.rsEngine.EventLogManager.EventLog("删除", searchScope.URL, "Internet Explorer", "浏览器搜索", 0, 0, 0, 0, 0, 0, 0, (string)GetCurrentVersion()));
										removedsearch = true;
									}
									// The new tab is reset to the browser's own page; the Tag
									// text is used only for the log entry.
									if (GetGroup(itemState.oListViewItem) != null && StringEquals(GetGroupName(GetGroup(itemState.oListViewItem)), GroupNewTabs) && GetTag(itemState.oListViewItem) != null)
									{
										ResetInternetExplorerNewTab();
										AddEventLog(new Reason.rsEngine.EventLogManager.EventLog("删除", GetTag(itemState.oListViewItem).ToString(), "Internet Explorer", "浏览器新标签页", 0, 0, 0, 0, 0, 0, 0, (string)GetCurrentVersion()));
									}
								}
								else if (request.browser.WebBrowser == WebBrowsers.Firefox)
								{
									KillProcessByFilePath(GetFirefoxPath(), true, false);
									if (GetGroup(itemState.oListViewItem) != null && StringEquals(GetGroupName(GetGroup(itemState.oListViewItem)), GroupHomepages) && GetTag(itemState.oListViewItem) != null)
									{
										string text = GetTag(itemState.oListViewItem).ToString();
										// Firefox's home page removal takes no argument; the Tag
										// text is used only for the log.
										DeleteFirefoxHomePage();
										AddEventLog(new Reason.rsEngine.EventLogManager.EventLog("删除", text, "Mozilla Firefox", "浏览器主页", 0, 0, 0, 0, 0, 0, 0, (string)GetCurrentVersion()));
										removedhomepage = true;
									}
									if (GetGroup(itemState.oListViewItem) != null && StringEquals(GetGroupName(GetGroup(itemState.oListViewItem)), GroupSearches) && GetTag(itemState.oListViewItem) != null && GetTag(itemState.oListViewItem) is Reason.rsEngine.Utilities.WebBrowserUtils.Firefox.SearchPlugin)
									{
										Reason.rsEngine.Utilities.WebBrowserUtils.Firefox.SearchPlugin searchPlugin = (Reason.rsEngine.Utilities.WebBrowserUtils.Firefox.SearchPlugin)GetTag(itemState.oListViewItem);
										// The whole plugin object is passed for deletion, while
										// only its SearchForm is logged.
										DeleteFirefoxSearchPlugin(searchPlugin);
										AddEventLog(new Reason.rsEngine.EventLogManager.EventLog("删除", searchPlugin.SearchForm, "Mozilla Firefox", "浏览器搜索", 0, 0, 0, 0, 0, 0, 0, (string)GetCurrentVersion()));
										removedsearch = true;
									}
									if (GetGroup(itemState.oListViewItem) != null && StringEquals(GetGroupName(GetGroup(itemState.oListViewItem)), GroupNewTabs) && GetTag(itemState.oListViewItem) != null)
									{
										ResetFirefoxNewTab();
										AddEventLog(new Reason.rsEngine.EventLogManager.EventLog("删除", GetTag(itemState.oListViewItem).ToString(), "Mozilla Firefox", "浏览器新标签页", 0, 0, 0, 0, 0, 0, 0, (string)GetCurrentVersion()));
									}
								}
								else if (request.browser.WebBrowser == WebBrowsers.Chrome)
								{
									KillProcessByFilePath(GetChromePath(), true, false);
									if (GetGroup(itemState.oListViewItem) != null && StringEquals(GetGroupName(GetGroup(itemState.oListViewItem)), GroupHomepages) && GetTag(itemState.oListViewItem) != null)
									{
										string text2 = GetTag(itemState.oListViewItem).ToString();
										DeleteChromeHomePage(text2);
										AddEventLog(new Reason.rsEngine.EventLogManager.EventLog("删除", text2, "Google Chrome", "浏览器主页", 0, 0, 0, 0, 0, 0, 0, (string)GetCurrentVersion()));
										removedhomepage = true;
									}
									if (GetGroup(itemState.oListViewItem) != null && StringEquals(GetGroupName(GetGroup(itemState.oListViewItem)), GroupSearches) && GetTag(itemState.oListViewItem) != null && GetTag(itemState.oListViewItem) is Reason.rsEngine.Utilities.WebBrowserUtils.Chrome.SearchProvider)
									{
										Reason.rsEngine.Utilities.WebBrowserUtils.Chrome.SearchProvider searchProvider = (Reason.rsEngine.Utilities.WebBrowserUtils.Chrome.SearchProvider)GetTag(itemState.oListViewItem);
										// Chrome search providers are deleted and logged by the
										// same SearchURL.
										DeleteChromeSearchProvider(searchProvider.SearchURL);
										AddEventLog(new Reason.rsEngine.EventLogManager.EventLog("删除", searchProvider.SearchURL, "Google Chrome", "浏览器搜索", 0, 0, 0, 0, 0, 0, 0, (string)GetCurrentVersion()));
										removedsearch = true;
									}
									// Unlike the Internet Explorer and Firefox branches, Chrome
									// requires the Tag to be a NewTab, because its URL is read
									// below.
									if (GetGroup(itemState.oListViewItem) != null && StringEquals(GetGroupName(GetGroup(itemState.oListViewItem)), GroupNewTabs) && GetTag(itemState.oListViewItem) != null && GetTag(itemState.oListViewItem) is Reason.rsEngine.Utilities.WebBrowserUtils.Chrome.NewTab)
									{
										Reason.rsEngine.Utilities.WebBrowserUtils.Chrome.NewTab newTab = (Reason.rsEngine.Utilities.WebBrowserUtils.Chrome.NewTab)GetTag(itemState.oListViewItem);
										ResetChromeNewTab(newTab);
										AddEventLog(new Reason.rsEngine.EventLogManager.EventLog("删除", newTab.URL, "Google Chrome", "浏览器新标签页", 0, 0, 0, 0, 0, 0, 0, (string)GetCurrentVersion()));
									}
								}
								else if (request.browser.WebBrowser == WebBrowsers.MicrosoftEdge)
								{
									KillProcessByFilePath(GetMicrosoftEdgePath(), true, false);
									// Edge is also closed by matching the command-line text, as
									// well as by the executable path above.
									KillProcessByCommandLine("microsoft-edge:", true, true, false);
									if (GetGroup(itemState.oListViewItem) != null && StringEquals(GetGroupName(GetGroup(itemState.oListViewItem)), GroupHomepages) && GetTag(itemState.oListViewItem) != null)
									{
										string value = GetTag(itemState.oListViewItem).ToString();
										// A single home-page item clears both the Edge home page
										// and the Edge start page.
										DeleteMicrosoftEdgeHomePage();
										DeleteMicrosoftEdgeStartPage();
										AddEventLog(new Reason.rsEngine.EventLogManager.EventLog("删除", value, "Microsoft Edge", "浏览器主页", 0, 0, 0, 0, 0, 0, 0, (string)GetCurrentVersion()));
										removedhomepage = true;
									}
									if (GetGroup(itemState.oListViewItem) != null && StringEquals(GetGroupName(GetGroup(itemState.oListViewItem)), GroupSearches) && GetTag(itemState.oListViewItem) != null && GetTag(itemState.oListViewItem) is Reason.rsEngine.Utilities.WebBrowserUtils.MicrosoftEdge.SearchScope)
									{
										Reason.rsEngine.Utilities.WebBrowserUtils.MicrosoftEdge.SearchScope edgeScope = (Reason.rsEngine.Utilities.WebBrowserUtils.MicrosoftEdge.SearchScope)GetTag(itemState.oListViewItem);
										// The Edge removal takes no argument; the cast exists only
										// to supply the URL for the log. Edge has no new-tab
										// branch, so such items fall through to the removal below.
										DeleteMicrosoftEdgeSearchScope();
										AddEventLog(new Reason.rsEngine.EventLogManager.EventLog("删除", edgeScope.URL, "Microsoft Edge", "浏览器搜索", 0, 0, 0, 0, 0, 0, 0, (string)GetCurrentVersion()));
										removedsearch = true;
									}
								}
								// Startup entries are handled for every browser, outside the
								// per-browser chain.
								if (GetGroup(itemState.oListViewItem) != null && StringEquals(GetGroupName(GetGroup(itemState.oListViewItem)), GroupStartup) && GetTag(itemState.oListViewItem) != null && GetTag(itemState.oListViewItem) is Reason.rsEngine.ASEPObject)
								{
									try
									{
										Reason.rsEngine.ASEPObject asepObject = (Reason.rsEngine.ASEPObject)GetTag(itemState.oListViewItem);
										// ASEPPathObjetcs is keyed by normalized file path. For
										// example, if two startup entries point to the same
										// executable, checking one of them quarantines both. With
										// no entry, or an empty one, only this item's own object
										// is quarantined.
										if (request.browser.ASEPPathObjetcs.ContainsKey((string)NormalizePath(asepObject.FilePath)) && request.browser.ASEPPathObjetcs[(string)NormalizePath(asepObject.FilePath)] != null && GetCount(request.browser.ASEPPathObjetcs[(string)NormalizePath(asepObject.FilePath)]) > 0)
										{
											foreach (Reason.rsEngine.ASEPObject related in request.browser.ASEPPathObjetcs[(string)NormalizePath(asepObject.FilePath)])
											{
												// Each quarantine gets its own new GUID, so the
												// related entries are stored separately.
												Guid quarantineId = NewGuid();
												Reason.rsEngine.ASEPQuarantine.quarantineASEP(quarantineId.ToString(), related.FilePath, related.ASEP, new List<Reason.rsEngine.ASEPObject> { related }, false);
												AddEventLog(new Reason.rsEngine.EventLogManager.EventLog("删除", related.DisplayName, (string)GetBrowserDisplayName(request.browser.WebBrowser), ") 删除", 0, 0, 0, 0, 0, 0, 0, (string)GetCurrentVersion()));
											}
										}
										else
										{
											Reason.rsEngine.ASEPQuarantine.quarantineASEP(NewGuid().ToString(), asepObject.FilePath, asepObject.ASEP, new List<Reason.rsEngine.ASEPObject> { asepObject }, false);
											AddEventLog(new Reason.rsEngine.EventLogManager.EventLog("删除", asepObject.DisplayName, (string)GetBrowserDisplayName(request.browser.WebBrowser), ") 删除", 0, 0, 0, 0, 0, 0, 0, (string)GetCurrentVersion()));
										}
									}
									catch (Exception ex)
									{
										// A startup failure is logged here and does not stop the
										// row from being removed below.
										LogError("[", "方法内部错误 : ", "Browser->", "Startup/Other", ex);
									}
								}
								// The row is removed whether or not any branch above matched. The
								// disposal check is repeated before each UI call because the
								// control can close while this worker runs.
								if (!IsDisposed(request.browser))
								{
									InvokeOnControl(request.browser.listViewItems, new MethodInvoker(itemState.RemoveItem));
								}
								if (!IsDisposed(request.browser))
								{
									if (updateProgress == null)
									{
										updateProgress = new MethodInvoker(progress.UpdateProgress);
									}
									// Progress is updated through the loading picture box, after
									// the row removal was queued.
									InvokeOnControl(request.browser.pictLoading, updateProgress);
								}
							}
							catch (Exception ex2)
							{
								LogError("[", "方法内部错误 : ", "Browser->", "ClearDataInBrowser", ex2);
							}
						}
						// The reset runs once, after all items, and only when both checks pass and
						// a provider other than None was requested.
						if (IsResetEnabled() && IsResetAllowed() && request.resetBrowserProvider != BrowserManager.ResetBrowserProviders.None)
						{
							ResetBrowser(request.resetBrowserProvider, request.browser.WebBrowser);
						}
						if (!IsDisposed(request.browser))
						{
							// The local only selects the control whose thread runs the invoke.
							AlraVia.GUI.BaseControls.ListView listView = request.browser.listViewItems;
							// The lambda reads request.browser when it runs on the UI thread, not when
							// it is queued.
							InvokeOnControl(listView, new MethodInvoker(() => {
								SetEnabled(request.browser.listViewItems, true);
							}));
						}
						if (!IsDisposed(request.browser))
						{
							AlraVia.GUI.BaseControls.PictureBox loading = request.browser.pictLoading;
							InvokeOnControl(loading, new MethodInvoker(() => {
								SetVisible(request.browser.pictLoading, false);
							}));
						}
						if (!IsDisposed(request.browser))
						{
							System.Windows.Forms.Label checkedDetails = request.browser.lblCheckedDetails;
							InvokeOnControl(checkedDetails, new MethodInvoker(() => {
								SetVisible(request.browser.lblCheckedDetails, true);
							}));
						}
						if (!IsDisposed(request.browser))
						{
							AlraVia.GUI.BaseControls.Button removeButton = request.browser.cmdRemove;
							InvokeOnControl(removeButton, new MethodInvoker(() => {
								SetEnabled(request.browser.cmdRemove, true);
							}));
						}
						if (!IsDisposed(request.browser))
						{
							// The finished notification is queued last, after the control updates
							// above.
							InvokeOnBrowser(request.browser, new MethodInvoker(NotifyClearFinished));
						}
					}
					catch (Exception ex3)
					{
						// An exception here, for example from the reset, skips every remaining UI
						// step in this block.
						LogError("[", "方法内部错误 : ", "Browser->", "ClearDataInBrowser", ex3);
					}
				}
				finally
				{
					// Clears the program-wide busy state set at the start of the pass.
					SetBusy(false);
				}
			}

			/// <summary>
			/// Wraps the owner's callback in a parameterless method so it can be passed as a
			/// MethodInvoker.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private void NotifyClearFinished()
			{
				request.browser.OnClearFinished();
			}

			/// <summary>
			/// Forwards to the program-wide busy state, so nesting depends on how Program.SetBusy
			/// handles repeated calls.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetBusy(bool busy)
			{
				global::AlraVia.Program.SetBusy(busy);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void Sleep(int milliseconds)
			{
				Thread.Sleep(milliseconds);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetInternetExplorerPath()
			{
				return global::Reason.rsEngine.Utilities.WebBrowserUtils.InternetExplorer.filePathInternetExplorer();
			}

			/// <summary>
			/// The kill result is returned, but the removal pass ignores it.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool KillProcessByFilePath(object filePath, bool waitForExit, bool killTree)
			{
				return ProcessesUtils.killProcessByFilePath((string)filePath, waitForExit, killTree);
			}

			/// <summary>
			/// The cast throws if the object is not a ListViewItem. An item with no group yields
			/// null, which every caller checks first.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetGroup(object item)
			{
				return ((ListViewItem)item).Group;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetGroupName(object group)
			{
				return ((ListViewGroup)group).Name;
			}

			/// <summary>
			/// Uses string.Equals, an ordinal, case-sensitive comparison. The left value must not
			/// be null.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool StringEquals(object left, object right)
			{
				return ((string)left).Equals((string)right);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetTag(object item)
			{
				return ((ListViewItem)item).Tag;
			}

			/// <summary>
			/// The URL is passed through as a string; the result is ignored by the removal pass.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool DeleteInternetExplorerHomePage(object url)
			{
				return Reason.rsEngine.Utilities.WebBrowserUtils.InternetExplorer.deleteHomePage((string)url);
			}

			/// <summary>
			/// Callers cast the result to string for the version field of each log entry.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetCurrentVersion()
			{
				return global::AlraVia.Program.CurrentVersion;
			}
		}
	}
}
