/*
 * Holds the small carrier objects that the browser panel's scan and removal work pass around, each
 * pairing a back-reference to its owner with the data one step needs. AsepProgress turns a
 * position in the current browser's entry list into a progress value for the panel. AsepEntry,
 * IeHomePageEntry and IeSearchScopeEntry each hold one ListViewItem and add it to the panel's
 * listViewItems list through two static helpers that take object parameters and cast them back to
 * ListView types. RemovalRequest and RemovalWorker keep the panel, the chosen reset provider, the
 * items to act on and the results of a removal pass. Fields must be assigned before any instance
 * method reads them.
 */
using AlraVia.Managers;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AlraVia.CommonControls
{
    internal partial class Browser : UserControl
    {
        private sealed partial class BrowserScan
        {
            /// <summary>
            /// Reports scan progress; owner supplies both the panel to update and the entry lists
            /// keyed by that panel's WebBrowser value.
            /// </summary>
            internal sealed class AsepProgress
            {
                /// <summary>
                /// Must be assigned before ShowProgress runs, because that method reads both the
                /// current browser and its entry list through this reference.
                /// </summary>
                public BrowserScan owner;
                /// <summary>
                /// Position reached in the current entry list; ShowProgress divides it by that
                /// list's count.
                /// </summary>
                public int asepindex;
                /// <summary>
                /// NoInlining keeps the JIT from folding this method into its callers, so it stays
                /// a separate call and a separate frame in stack traces.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                public void ShowProgress()
                {
                    // Both operands are cast to double first, because integer division would give
                    // 0 until the last entry. The ratio is scaled to 0..60 and truncated by the
                    // int cast: 3 of 12 entries gives 0.25 * 60 = 15, and 1 of 7 gives 8.57, which
                    // becomes 8.
                    owner.browser.SetProgress((int)((double)asepindex / (double)GetEntryCount(owner.ASEPs[owner.browser.WebBrowser]) * 60d));
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static bool AlwaysTrue()
                {
                    return true;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static bool AlwaysFalse()
                {
                    return false;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static int GetEntryCount(object entries)
                {
                    // The argument is cast straight to List<string>, so any other list type stored
                    // in ASEPs throws InvalidCastException here.
                    return ((List<string>)entries).Count;
                }
            }
            /// <summary>
            /// Carries one finished report line to the panel's list; progress and owner link it to
            /// the running scan.
            /// </summary>
            internal sealed class AsepEntry
            {
                public AsepProgress progress;
                public BrowserScan owner;
                /// <summary>
                /// Must be set before AddToList runs; it is passed to the Items collection as it
                /// stands.
                /// </summary>
                public ListViewItem oListViewItem;
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                public void AddToList()
                {
                    // Gets the Items collection of the panel's listViewItems control and adds this
                    // entry's item to it, discarding the value Add returns. WinForms refuses an
                    // item that already belongs to a ListView, so each ListViewItem can be added
                    // only once.
                    AddItem(GetItems(owner.browser.listViewItems), oListViewItem);
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static bool AlwaysTrue()
                {
                    return true;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static bool AlwaysFalse()
                {
                    return false;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetItems(object listView)
                {
                    // The argument must be a ListView, or the cast throws.
                    return ((ListView)listView).Items;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object AddItem(object items, object item)
                {
                    // Add appends at the end of the collection and returns the same ListViewItem
                    // it was given.
                    return ((ListView.ListViewItemCollection)items).Add((ListViewItem)item);
                }
            }
            internal sealed partial class n
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static bool PGwlhGs2NUcDxqvFrsTe()
                {
                    return false;
                }
                /// <summary>
                /// mMxtNCs2eQZT2DxfgG0p and wy1RrOs2k23PJvAfkgnq perform the same casts and calls
                /// as GetItems and AddItem in the entry classes.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object mMxtNCs2eQZT2DxfgG0p(object b)
                {
                    return ((ListView)b).Items;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object wy1RrOs2k23PJvAfkgnq(object b, object e)
                {
                    return ((ListView.ListViewItemCollection)b).Add((ListViewItem)e);
                }
            }
            /// <summary>
            /// Same role as AsepEntry: carries one report line and the panel reference until AddToList
            /// adds the line to the list.
            /// </summary>
            internal sealed class IeHomePageEntry
            {
                public BrowserScan owner;
                public ListViewItem oListViewItem;
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                public void AddToList()
                {
                    // Follows the same path as AsepEntry.AddToList: fetch Items from the panel's
                    // list control, then append oListViewItem.
                    AddItem(GetItems(owner.browser.listViewItems), oListViewItem);
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static bool AlwaysTrue()
                {
                    return true;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static bool AlwaysFalse()
                {
                    return false;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetItems(object listView)
                {
                    return ((ListView)listView).Items;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object AddItem(object items, object item)
                {
                    return ((ListView.ListViewItemCollection)items).Add((ListViewItem)item);
                }
            }
            /// <summary>
            /// Third carrier of a report line; AddToList adds its item to the on-screen list the
            /// same way.
            /// </summary>
            internal sealed class IeSearchScopeEntry
            {
                public BrowserScan owner;
                public ListViewItem oListViewItem;
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                public void AddToList()
                {
                    // Appends this entry's item to the panel's list in the same way, so a null
                    // oListViewItem reaches Add as it stands.
                    AddItem(GetItems(owner.browser.listViewItems), oListViewItem);
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static bool AlwaysTrue()
                {
                    return true;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static bool AlwaysFalse()
                {
                    return false;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetItems(object listView)
                {
                    return ((ListView)listView).Items;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object AddItem(object items, object item)
                {
                    return ((ListView.ListViewItemCollection)items).Add((ListViewItem)item);
                }
            }
        }
        /// <summary>
        /// Bundles the panel with the reset provider that a removal pass should use.
        /// </summary>
        private sealed class RemovalRequest
        {
            public Browser browser;
            /// <summary>
            /// Value of the BrowserManager.ResetBrowserProviders type, chosen before the removal
            /// runs.
            /// </summary>
            public BrowserManager.ResetBrowserProviders resetBrowserProvider;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool AlwaysTrue()
            {
                return true;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool AlwaysFalse()
            {
                return false;
            }
        }
        private sealed partial class RemovalWorker
        {
            /// <summary>
            /// Link back to the request, which is the route to the panel and the reset provider.
            /// </summary>
            public RemovalRequest request;
            /// <summary>
            /// Items the removal pass works through.
            /// </summary>
            public List<ListViewItem> ListViewItems;
            /// <summary>
            /// Starts false as a default field value and stays false until it is assigned.
            /// </summary>
            public bool removedhomepage;
            public bool removedsearch;
            /// <summary>
            /// Starts at zero until it is assigned.
            /// </summary>
            public int count;
        }
    }
}
