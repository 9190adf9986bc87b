/*
 * Holds, inside the Browser user control, a set of static one-step helpers. Each takes loosely
 * typed object arguments, casts them to a concrete WinForms, GDI+ or string type, and performs one
 * member access or call. Code elsewhere in Browser can drive list views, owner-drawn painting,
 * designer-style layout, message boxes and thread-pool work through them without holding typed
 * references. The helpers keep no state of their own; only a few read static Program,
 * configuration or resource members. Each is marked NoInlining, so the JIT keeps it as a separate
 * call frame, and an argument of the wrong type fails with InvalidCastException at the cast.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using static Reason.rsEngine.Utilities.WebBrowserUtils;
using AlraVia.Managers;
using AlraVia.GUI.Utilities;
namespace AlraVia.CommonControls
{
    internal partial class Browser : UserControl {
        /// <summary>
        /// Compares strings by value through the string equality operator, not by reference: two
        /// nulls compare equal, and null against any non-null string is false. Both arguments must
        /// be strings or null, or the cast throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool StringEquals(object left, object right)
{
    return (string)left == (string)right;
}
        /// <summary>
        /// A null header passes the string cast and goes straight to ListViewGroup.Header; only the
        /// group itself must be non-null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetGroupHeader(object group, object header)
{
    ((ListViewGroup)group).Header = (string)header;
}
        /// <summary>
        /// Returns the list view's live item collection, not a copy, so later changes to the list
        /// view show through it; ClearItems and GetItemsEnumerator expect this collection.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetItems(object listView)
{
    return ((ListView)listView).Items;
}
        /// <summary>
        /// Expects the collection from GetItems, not the ListView; passing the list view itself
        /// throws InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void ClearItems(object items)
{
    ((ListView.ListViewItemCollection)items).Clear();
}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetEnabled(object control, bool enabled)
{
    ((Control)control).Enabled = enabled;
}
        /// <summary>
        /// The callback must be a WaitCallback delegate. It runs later on a thread-pool thread with
        /// a null state argument, so any control access inside it has to be marshalled back to the
        /// UI thread.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool QueueWorkItem(object callback)
{
    return ThreadPool.QueueUserWorkItem((WaitCallback)callback);
}
        /// <summary>
        /// Returns a non-generic enumerator for a loop built from MoveNext and GetCurrent: MoveNext
        /// must be called first, and Current is only meaningful after it returns true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetItemsEnumerator(object items)
{
    return ((ListView.ListViewItemCollection)items).GetEnumerator();
}
        /// <summary>
        /// Yields the current element as object; for an item collection that is a ListViewItem,
        /// which IsItemChecked and the other item helpers cast back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetCurrent(object enumerator)
{
    return ((System.Collections.IEnumerator)enumerator).Current;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsItemChecked(object item)
{
    return ((ListViewItem)item).Checked;
}
        /// <summary>
        /// Returns false once the enumerator passes the last item, and on the first call for an
        /// empty collection, so a loop guarded by it runs zero times.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool MoveNext(object enumerator)
{
    return ((System.Collections.IEnumerator)enumerator).MoveNext();
}
        /// <summary>
        /// The argument must implement IDisposable or the cast throws; a null argument throws
        /// NullReferenceException at the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void DisposeObject(object disposable)
{
    ((System.IDisposable)disposable).Dispose();
}

        /// <summary>
        /// Requires a ContainerControl, which a UserControl such as Browser is. ParentForm is null
        /// while the control is not hosted on a form, so callers get null then.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetParentForm(object control)
{
    return ((ContainerControl)control).ParentForm;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetBrowserDisplayName(WebBrowsers browser)
{
    return BrowserManager.GetBrowserDisplayName(browser);
}
        /// <summary>
        /// string.Replace returns a new string and compares ordinally, e.g. ("a-b-c", "-", "+")
        /// gives "a+b+c". A null oldValue throws ArgumentNullException, an empty one
        /// ArgumentException, and a null newValue removes every match.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ReplaceText(object text, object oldValue, object newValue)
{
    return ((string)text).Replace((string)oldValue, (string)newValue);
}
        /// <summary>
        /// string.Concat treats null as empty, so ("Reset ", null) yields "Reset ".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ConcatStrings(object first, object second)
{
    return string.Concat((string)first, (string)second);
}
        /// <summary>
        /// Forwards all seven arguments to Program.ShowMessageBox unchanged and hands back the
        /// DialogResult it returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static DialogResult ShowMessage(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool flag)
{
    return Program.ShowMessageBox(owner, text, caption, buttons, defaultButton, icon, flag);
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsConfigurationEnabled() { return ConfigurationManager.IsEnabled(); }
        /// <summary>
        /// Reads Program.IsICB afresh on each call; nothing is cached here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsIcbMode()
{
    return Program.IsICB;
}
        /// <summary>
        /// Passes every argument through in the same order with no casting, so the object arguments
        /// must already have the types BrowserManager.ResetBrowser expects.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static BrowserManager.ResetBrowserProviders ResetBrowser(object owner, WebBrowsers browser, object firstSetting, object secondSetting, bool firstOption, object thirdSetting, bool secondOption)
{
    return BrowserManager.ResetBrowser(owner, browser, firstSetting, secondSetting, firstOption, thirdSetting, secondOption);
}

        /// <summary>
        /// Expects a List&lt;ListViewItem&gt;, not the ListViewItemCollection from GetItems; the
        /// two are distinct types and swapping them throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static int GetItemListCount(object list)
{
    return ((List<ListViewItem>)list).Count;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetProgramFlag(bool value)
{
    Program.SetFlag(value);
}
        /// <summary>
        /// Only marks the whole client area as needing repaint; the Paint handlers run later from
        /// the UI thread's message loop, not inside this call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void InvalidateControl(object control)
{
    ((Control)control).Invalidate();
}
        /// <summary>
        /// Math.Round(double) rounds halves to even: 2.5 gives 2, 3.5 gives 4 and 2.4 gives 2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static double RoundValue(double value)
{
    return Math.Round(value);
}
        /// <summary>
        /// The Graphics object belongs to the Paint event and is valid only while the handler runs,
        /// so it must not be stored for later drawing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetPaintGraphics(object args)
{
    return ((PaintEventArgs)args).Graphics;
}
        /// <summary>
        /// Affects lines, curves and path outlines drawn afterwards on this Graphics; text
        /// anti-aliasing is set separately through SetTextRenderingHint.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetSmoothingMode(object graphics, System.Drawing.Drawing2D.SmoothingMode mode)
{
    ((System.Drawing.Graphics)graphics).SmoothingMode = mode;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void FillRectangle(object graphics, object brush, System.Drawing.Rectangle rectangle)
{
    ((System.Drawing.Graphics)graphics).FillRectangle((System.Drawing.Brush)brush, rectangle);
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void AddRectangleToPath(object path, System.Drawing.Rectangle rectangle)
{
    ((System.Drawing.Drawing2D.GraphicsPath)path).AddRectangle(rectangle);
}
        /// <summary>
        /// Returns whatever GraphicUtils.drawRoundRectangle produces, typed as object;
        /// AddPathToPath, FillPath and DrawPath cast it to GraphicsPath.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object CreateRoundRectangle(System.Drawing.Rectangle rectangle, int radius, GUI.Utilities.GraphicUtils.Corners corners)
{
    return GraphicUtils.drawRoundRectangle(rectangle, radius, corners);
}
        /// <summary>
        /// With connect set to true, GDI+ joins the first figure of the added path to the last
        /// figure already in the target path; with false the figures stay separate.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void AddPathToPath(object path, object addingPath, bool connect)
{
    ((System.Drawing.Drawing2D.GraphicsPath)path).AddPath((System.Drawing.Drawing2D.GraphicsPath)addingPath, connect);
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void FillPath(object graphics, object brush, object path)
{
    ((System.Drawing.Graphics)graphics).FillPath((System.Drawing.Brush)brush, (System.Drawing.Drawing2D.GraphicsPath)path);
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void DrawPath(object graphics, object pen, object path)
{
    ((System.Drawing.Graphics)graphics).DrawPath((System.Drawing.Pen)pen, (System.Drawing.Drawing2D.GraphicsPath)path);
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void DrawLine(object graphics, object pen, int x1, int y1, int x2, int y2)
{
    ((System.Drawing.Graphics)graphics).DrawLine((System.Drawing.Pen)pen, x1, y1, x2, y2);
}
        /// <summary>
        /// The index is the item's position in the list view's Items collection for the DrawItem
        /// event being handled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static int GetDrawItemIndex(object args)
{
    return ((DrawListViewItemEventArgs)args).ItemIndex;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Drawing.Color GetWhiteColor()
{
    return System.Drawing.Color.White;
}
        /// <summary>
        /// Like the Paint graphics, this Graphics is valid only during the DrawItem event.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetDrawItemGraphics(object args)
{
    return ((DrawListViewItemEventArgs)args).Graphics;
}
        /// <summary>
        /// The bounds cover the whole row in list view client coordinates.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Drawing.Rectangle GetDrawItemBounds(object args)
{
    return ((DrawListViewItemEventArgs)args).Bounds;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetDrawSubItemGraphics(object args)
{
    return ((DrawListViewSubItemEventArgs)args).Graphics;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetTextRenderingHint(object graphics, System.Drawing.Text.TextRenderingHint hint)
{
    ((System.Drawing.Graphics)graphics).TextRenderingHint = hint;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Drawing.Rectangle GetDrawSubItemBounds(object args)
{
    return ((DrawListViewSubItemEventArgs)args).Bounds;
}
        /// <summary>
        /// Column index 0 is the item's own text column; higher indexes are subitem columns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static int GetDrawSubItemColumnIndex(object args)
{
    return ((DrawListViewSubItemEventArgs)args).ColumnIndex;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetDrawSubItemItem(object args)
{
    return ((DrawListViewSubItemEventArgs)args).Item;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Drawing.Color GetItemForeColor(object item)
{
    return ((ListViewItem)item).ForeColor;
}
        /// <summary>
        /// Trimming applies only when the text does not fit the layout rectangle passed to
        /// DrawString.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetTrimming(object format, System.Drawing.StringTrimming trimming)
{
    ((System.Drawing.StringFormat)format).Trimming = trimming;
}
        /// <summary>
        /// Assigns the whole flag set, replacing any flags already on the StringFormat rather than
        /// adding to them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetFormatFlags(object format, System.Drawing.StringFormatFlags flags)
{
    ((System.Drawing.StringFormat)format).FormatFlags = flags;
}
        /// <summary>
        /// LineAlignment positions text vertically inside the layout rectangle; SetAlignment below
        /// sets the horizontal position.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetLineAlignment(object format, System.Drawing.StringAlignment alignment)
{
    ((System.Drawing.StringFormat)format).LineAlignment = alignment;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetAlignment(object format, System.Drawing.StringAlignment alignment)
{
    ((System.Drawing.StringFormat)format).Alignment = alignment;
}
        /// <summary>
        /// The subitem can be the item's own first column, which is why GetSubItemText works for
        /// column 0 too.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetDrawSubItem(object args)
{
    return ((DrawListViewSubItemEventArgs)args).SubItem;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetSubItemText(object subItem)
{
    return ((ListViewItem.ListViewSubItem)subItem).Text;
}
        /// <summary>
        /// Returns the control's effective font, which WinForms inherits from the parent when none
        /// is set on the control itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetControlFont(object control)
{
    return ((Control)control).Font;
}
        /// <summary>
        /// The implicit conversion copies each integer field exactly, e.g. (10, 20, 30, 40) becomes
        /// (10f, 20f, 30f, 40f).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Drawing.RectangleF ToRectangleF(System.Drawing.Rectangle rectangle)
{
    return (System.Drawing.RectangleF)rectangle;
}
        /// <summary>
        /// The layout rectangle bounds wrapping and clipping, and the StringFormat settings above
        /// decide alignment and trimming inside it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void DrawString(object graphics, object text, object font, object brush, System.Drawing.RectangleF layout, object format)
{
    ((System.Drawing.Graphics)graphics).DrawString((string)text, (System.Drawing.Font)font, (System.Drawing.Brush)brush, layout, (System.Drawing.StringFormat)format);
}
        /// <summary>
        /// A one-pixel pen outline covers width + 1 by height + 1 pixels, so a 10-wide rectangle at
        /// x = 0 draws through x = 10.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void DrawRectangle(object graphics, object pen, System.Drawing.Rectangle rectangle)
{
    ((System.Drawing.Graphics)graphics).DrawRectangle((System.Drawing.Pen)pen, rectangle);
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetListImage() { return Properties.Resources.GetListImage(); }
        /// <summary>
        /// The image is scaled to fill the rectangle exactly, so its aspect ratio is kept only if
        /// the rectangle matches it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void DrawImageInRectangle(object graphics, object image, System.Drawing.RectangleF rectangle)
{
    ((System.Drawing.Graphics)graphics).DrawImage((System.Drawing.Image)image, rectangle);
}
        /// <summary>
        /// ToLower uses the current culture, so results can vary with the user's locale.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ToLowerText(object text)
{
    return ((string)text).ToLower();
}
        /// <summary>
        /// Exact inverse of StringEquals: value comparison, null and null are equal, and non-string
        /// arguments throw.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool StringNotEquals(object left, object right)
{
    return (string)left != (string)right;
}
        /// <summary>
        /// Length counts UTF-16 code units; a null argument throws NullReferenceException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static int GetTextLength(object text) { return ((string)text).Length; }

        /// <summary>
        /// Passes the key as given to ResourceManager.GetString and returns the result as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetResourceString(object key) { return ResourceManager.GetString(key); }
        /// <summary>
        /// Draws the image scaled to the given width and height at x, y.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void DrawImage(object graphics, object image, int x, int y, int width, int height)
{
    ((System.Drawing.Graphics)graphics).DrawImage((System.Drawing.Image)image, x, y, width, height);
}
        /// <summary>
        /// Coordinates are relative to the client area of the control that raised the mouse event,
        /// which is what HitTest expects.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static int GetMouseX(object args)
{
    return ((MouseEventArgs)args).X;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static int GetMouseY(object args)
{
    return ((MouseEventArgs)args).Y;
}

        /// <summary>
        /// Takes list view client coordinates and returns a ListViewHitTestInfo describing what
        /// lies under that point.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object HitTest(object listView, int x, int y)
{
    return ((ListView)listView).HitTest(x, y);
}
        /// <summary>
        /// Item is null when the point is over empty space, so callers need to check it before
        /// GetItemBounds or SetItemChecked.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetHitItem(object hitTestInfo)
{
    return ((ListViewHitTestInfo)hitTestInfo).Item;
}
        /// <summary>
        /// Returns the item's full bounds in list view client coordinates.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Drawing.Rectangle GetItemBounds(object item)
{
    return ((ListViewItem)item).Bounds;
}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetItemChecked(object item, bool isChecked)
{
    ((ListViewItem)item).Checked = isChecked;
}
        /// <summary>
        /// Requires a Browser instance and routes to DisposeBase, which calls the UserControl
        /// implementation of Dispose(bool) directly, so a Dispose override in Browser can use it
        /// without calling itself again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void DisposeContainer(object control, bool disposing)
{
    ((Browser)control).DisposeBase(disposing);
}
        /// <summary>
        /// base.Dispose is a non-virtual call to UserControl's implementation; being in the same
        /// class lets the static DisposeContainer reach this private method.
        /// </summary>
        private void DisposeBase(bool disposing)
        {
            base.Dispose(disposing);
        }
        /// <summary>
        /// Holds layout calculations until ResumeLayout is called on the same control; calls nest,
        /// so each suspend needs one matching resume.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SuspendControlLayout(object control)
{
    ((Control)control).SuspendLayout();
}
        /// <summary>
        /// The component must implement ISupportInitialize; property changes are batched until the
        /// matching EndInit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void BeginInitialization(object component)
{
    ((System.ComponentModel.ISupportInitialize)component).BeginInit();
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SuspendPanelLayout(object control)
{
    ((Control)control).SuspendLayout();
}
        /// <summary>
        /// Alpha is fixed at 255 and each component must lie in 0 to 255, or ArgumentException is
        /// thrown. (255, 255, 255) has white's ARGB value but is not == Color.White, since a named
        /// color compares unequal to an unnamed one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Drawing.Color ColorFromRgb(int red, int green, int blue)
{
    return System.Drawing.Color.FromArgb(red, green, blue);
}

        /// <summary>
        /// Returns the live child collection, so AddControl changes the control's children
        /// directly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetControls(object control)
{
    return ((Control)control).Controls;
}
        /// <summary>
        /// Adding a control moves it to this parent; WinForms removes it from any collection it was
        /// in before.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void AddControl(object controls, object control)
{
    ((Control.ControlCollection)controls).Add((Control)control);
}
        /// <summary>
        /// Dock and Anchor exclude each other in WinForms: setting Dock resets Anchor, and setting
        /// Anchor later resets Dock to None.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetDock(object control, DockStyle dock)
{
    ((Control)control).Dock = dock;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetLocation(object control, System.Drawing.Point location)
{
    ((Control)control).Location = location;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetName(object control, object name)
{
    ((Control)control).Name = (string)name;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetSize(object control, System.Drawing.Size size)
{
    ((Control)control).Size = size;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetTabIndex(object control, int tabIndex)
{
    ((Control)control).TabIndex = tabIndex;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetAnchor(object control, AnchorStyles anchor)
{
    ((Control)control).Anchor = anchor;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetButtonImage() { return Properties.Resources.GetButtonImage(); }
        /// <summary>
        /// Assigns the image object as is; the PictureBox keeps that reference.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetPictureImage(object picture, object image)
{
    ((PictureBox)picture).Image = (System.Drawing.Image)image;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetPictureTabIndex(object picture, int tabIndex)
{
    ((PictureBox)picture).TabIndex = tabIndex;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetPictureTabStop(object picture, bool tabStop)
{
    ((PictureBox)picture).TabStop = tabStop;
}
        /// <summary>
        /// += adds to the existing handlers, so calling this twice with the same delegate makes
        /// Paint run it twice.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void AddPaintHandler(object control, object handler)
{
    ((Control)control).Paint += (PaintEventHandler)handler;
}
        /// <summary>
        /// Same accumulation as Paint: each call adds another subscription to Click.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void AddClickHandler(object control, object handler)
{
    ((Control)control).Click += (EventHandler)handler;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetAutoSize(object control, bool autoSize)
{
    ((Control)control).AutoSize = autoSize;
}
        /// <summary>
        /// Transparent works as a BackColor only on controls that support transparent backgrounds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Drawing.Color GetTransparentColor()
{
    return System.Drawing.Color.Transparent;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetPadding(object control, Padding padding)
{
    ((Control)control).Padding = padding;
}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetListBorderStyle(object listView, BorderStyle borderStyle)
{
    ((ListView)listView).BorderStyle = borderStyle;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetCheckBoxes(object listView, bool checkBoxes)
{
    ((ListView)listView).CheckBoxes = checkBoxes;
}
        /// <summary>
        /// This cast and the other Column, Group, Header, Lock, Selection and tooltip-offset
        /// setters need the GUI.BaseControls.ListView subclass; a plain WinForms ListView throws
        /// InvalidCastException here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetColumn0XOffset(object listView, int offset)
{
    ((GUI.BaseControls.ListView)listView).Column0XOffset = offset;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetFullRowSelect(object listView, bool fullRowSelect)
{
    ((ListView)listView).FullRowSelect = fullRowSelect;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetGroupBackgroundColor(object listView, System.Drawing.Color color)
{
    ((GUI.BaseControls.ListView)listView).GroupBackgroundColor = color;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetGroupForeColor(object listView, System.Drawing.Color color)
{
    ((GUI.BaseControls.ListView)listView).GroupForeColor = color;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetHeaderBackgroundColor(object listView, System.Drawing.Color color)
{
    ((GUI.BaseControls.ListView)listView).HeaderBackgroundColor = color;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetHeaderForeColor(object listView, System.Drawing.Color color)
{
    ((GUI.BaseControls.ListView)listView).HeaderForeColor = color;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetHeaderStyle(object listView, ColumnHeaderStyle headerStyle)
{
    ((ListView)listView).HeaderStyle = headerStyle;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetLockColumnSize(object listView, bool lockColumnSize)
{
    ((GUI.BaseControls.ListView)listView).LockColumnSize = lockColumnSize;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetMultiSelect(object listView, bool multiSelect)
{
    ((ListView)listView).MultiSelect = multiSelect;
}
        /// <summary>
        /// With owner drawing on, the DrawItem and DrawSubItem handlers paint the rows, and the
        /// Draw* argument helpers above read their event data.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetOwnerDraw(object listView, bool ownerDraw)
{
    ((ListView)listView).OwnerDraw = ownerDraw;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetSelectionColor(object listView, System.Drawing.Color color)
{
    ((GUI.BaseControls.ListView)listView).SelectionColor = color;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetShowCustomTooltips(object listView, bool show)
{
    ((GUI.BaseControls.ListView)listView).ShowCustomTooltips = show;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetShowCustomTooltipsXOffset(object listView, int offset)
{
    ((GUI.BaseControls.ListView)listView).ShowCustomTooltipsXOffset = offset;
}
        /// <summary>
        /// ShowItemToolTips is the standard WinForms tooltip switch, separate from the subclass's
        /// ShowCustomTooltips set above.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetShowItemToolTips(object listView, bool show)
{
    ((ListView)listView).ShowItemToolTips = show;
}
        /// <summary>
        /// Expects an ImageList or null; a null value clears the list view's small icons.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetSmallImageList(object listView, object imageList)
{
    ((ListView)listView).SmallImageList = (ImageList)imageList;
}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetUseCompatibleStateImageBehavior(object listView, bool useCompatible)
{
    ((ListView)listView).UseCompatibleStateImageBehavior = useCompatible;
}
    }
}
