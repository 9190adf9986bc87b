using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AlraVia.Managers;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using static Reason.rsEngine.Utilities.WebBrowserUtils;

namespace AlraVia.CommonControls
{
    internal partial class Browser : UserControl
    {
        /// <summary>The removal of the ticked items (RemoveCheckedItems, Browser.RemovalPass) and the calls it makes.</summary>
        private sealed partial class RemovalWorker
        {
            /// <summary>The loader's state while the items are handled one by one.</summary>
            internal sealed class ProgressState
            {
                public RemovalWorker owner;
                public RemovalRequest state;
                public int item;

                public void UpdateProgress()
                {
                    item++;
                    state.browser.SetProgress((int)((double)item / owner.ListViewItems.Count * 100));
                }
            }

            /// <summary>One item being handled; RemoveItem takes it off the list once handled.</summary>
            internal sealed class ItemState
            {
                public ProgressState progress;
                public RemovalWorker owner;
                public RemovalRequest state;
                public ListViewItem oListViewItem;

                public void RemoveItem()
                {
                    state.browser.listViewItems.Items.Remove(oListViewItem);
                }
            }

            internal static void AddEventLog(EventLogManager.EventLog eventLog)
            {
                EventLogManager.addQueuedEventLog(eventLog);
            }

            internal static bool IsDisposed(object control)
            {
                return ((Control)control).IsDisposed;
            }

            internal static void InvokeOnControl(object control, MethodInvoker method)
            {
                ((Control)control).Invoke(method);
            }

            internal static void InvokeOnBrowser(Browser browser, MethodInvoker method)
            {
                browser.Invoke(method);
            }

            internal static void SetVisible(object control, bool visible)
            {
                ((Control)control).Visible = visible;
            }

            /// <summary>The key the scan groups start-up items by (ASEPPathObjetcs).</summary>
            internal static object NormalizePath(string path)
            {
                return path.ToLower();
            }

            internal static int GetCount(List<ASEPObject> objects)
            {
                return objects.Count;
            }

            internal static Guid NewGuid()
            {
                return Guid.NewGuid();
            }

            /// <summary>The reset is on in the configuration.</summary>
            internal static bool IsResetEnabled()
            {
                return IsConfigurationEnabled();
            }

            /// <summary>The reset belongs to ICB installs.</summary>
            internal static bool IsResetAllowed()
            {
                return IsIcbMode();
            }

            internal static void ResetBrowser(BrowserManager.ResetBrowserProviders provider, WebBrowsers browser)
            {
                BrowserManager.ResetBrowser(provider, browser);
            }

            internal static bool KillProcessByCommandLine(string commandLine, bool waitForExit, bool killTree, bool allSessions)
            {
                return ProcessesUtils.killProcessByCommandLine(commandLine, waitForExit, killTree, allSessions);
            }

            internal static object GetFirefoxPath() { return Firefox.filePathMozillaFirefox(); }

            internal static object GetChromePath() { return Chrome.filePathGoogleChrome(); }

            internal static object GetMicrosoftEdgePath() { return MicrosoftEdge.filePathMicrosoftEdge(); }

            internal static bool DeleteInternetExplorerSearchScope(string id) { return InternetExplorer.deleteSearchScope(id); }

            internal static bool DeleteFirefoxHomePage() { return Firefox.resetHomePage(); }

            internal static bool DeleteFirefoxSearchPlugin(Firefox.SearchPlugin plugin) { return Firefox.deleteSearchPlugin(plugin); }

            internal static bool DeleteChromeHomePage(string url) { return Chrome.deleteHomePage(url); }

            internal static bool DeleteChromeSearchProvider(string searchURL) { return Chrome.deleteSearchProvider(searchURL); }

            internal static bool DeleteMicrosoftEdgeHomePage() { return MicrosoftEdge.deleteHomeButtonPage(); }

            internal static bool DeleteMicrosoftEdgeStartPage() { return MicrosoftEdge.resetHomePages(); }

            internal static bool DeleteMicrosoftEdgeSearchScope() { return MicrosoftEdge.resetSearchScopes(); }

            internal static bool ResetInternetExplorerNewTab() { return InternetExplorer.resetNewTab(); }

            internal static bool ResetFirefoxNewTab() { return Firefox.resetNewTab(); }

            internal static bool ResetChromeNewTab(Chrome.NewTab tab) { return Chrome.resetNewTab(tab); }
        }
    }
}
