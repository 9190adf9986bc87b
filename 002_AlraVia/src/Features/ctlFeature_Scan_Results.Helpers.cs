/*
 * Wraps single WinForms, GDI+, string and scan-engine member accesses as static helpers whose
 * arguments and results are mostly typed as object, and each helper casts its inputs to the
 * concrete type and forwards to exactly one member. A wrong runtime type fails at the cast with
 * InvalidCastException, while a null passed where a member is then called fails with
 * NullReferenceException. The helpers share no state. The rest of the class composes them into
 * sequences such as building list rows (create item, set name, add sub items, set tag),
 * owner-drawn painting (get Graphics, set modes, fill, outline, draw text), and walking items (get
 * items, get enumerator, MoveNext, Current).
 */
using System;
using Reason.garraRen;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using AlraVia.GUI.Utilities;
using AlraVia.Managers;
using Reason.rsEngine;

namespace AlraVia.Features
{
	internal partial class ctlFeature_Scan_Results : UserControl
	{
		/// <summary>
		/// The argument must be a string[]; string.Concat treats null elements as empty, so { "a",
		/// null, "b" } yields "ab", while a null array throws ArgumentNullException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object values)
		{
			return string.Concat((string[])values);
		}

		/// <summary>
		/// Name is the key that FindItems below matches against, so rows not given a name here
		/// cannot be found by key later.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemName(object item, object value)
		{
			((ListViewItem)item).Name = (string)value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemText(object item, object value)
		{
			((ListViewItem)item).Text = (string)value;
		}

		/// <summary>
		/// Returns the item's live sub item collection; index 0 is the item's own text, so the
		/// first AddSubItem call lands at index 1 and column order follows call order.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemSubItems(object item)
		{
			return ((ListViewItem)item).SubItems;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object AddSubItem(object subItems, object text)
		{
			return ((ListViewItem.ListViewSubItemCollection)subItems).Add((string)text);
		}

		/// <summary>
		/// Tag accepts any object; GetItemTag later returns the same reference for the draw and
		/// click paths to use.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemTag(object item, object tag)
		{
			((ListViewItem)item).Tag = tag;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemChecked(object item, bool value)
		{
			((ListViewItem)item).Checked = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemToolTipText(object item, object value)
		{
			((ListViewItem)item).ToolTipText = (string)value;
		}

		/// <summary>
		/// When true, sub items draw with the item's own colors and font; false lets each sub item
		/// keep its own style.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemUseItemStyleForSubItems(object item, bool value)
		{
			((ListViewItem)item).UseItemStyleForSubItems = value;
		}

		/// <summary>
		/// MoveNext must return true before GetEnumeratorCurrent is read; reading Current before
		/// the first call or after false is not valid for collection enumerators.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool EnumeratorMoveNext(object enumerator)
		{
			return ((System.Collections.IEnumerator)enumerator).MoveNext();
		}

		/// <summary>
		/// Reads the static flag at call time, so its current value is returned rather than one
		/// captured earlier.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetIsICB()
		{
			return Program.IsICB;
		}

		/// <summary>
		/// Returns the same builder so calls can chain; a null line appends only the line
		/// terminator.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object AppendLine(object builder, object line)
		{
			return ((StringBuilder)builder).AppendLine((string)line);
		}

		/// <summary>
		/// Null parts count as empty, so "a", null, "c" gives "ac".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat3(object first, object second, object third)
		{
			return string.Concat((string)first, (string)second, (string)third);
		}

		/// <summary>
		/// Only queues a repaint; the Paint handler runs later on the UI thread, not inside this
		/// call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvalidateControl(object control)
		{
			((Control)control).Invalidate();
		}

		/// <summary>
		/// Math.Round defaults to banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double RoundValue(double value)
		{
			return Math.Round(value);
		}

		/// <summary>
		/// The returned Graphics belongs to this paint event and must not be kept after the handler
		/// returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPaintGraphics(object args)
		{
			return ((PaintEventArgs)args).Graphics;
		}

		/// <summary>
		/// The mode applies to every later line and path drawn on the same Graphics during this
		/// paint.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSmoothingMode(object graphics, SmoothingMode mode)
		{
			((Graphics)graphics).SmoothingMode = mode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FillRectangle(object graphics, object brush, Rectangle rect)
		{
			((Graphics)graphics).FillRectangle((Brush)brush, rect);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddPathRectangle(object path, Rectangle rect)
		{
			((GraphicsPath)path).AddRectangle(rect);
		}

		/// <summary>
		/// Builds a new path with rounded corners, limited to the given corners, which AddPath can
		/// then merge into a larger path.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateRoundRectangle(Rectangle rect, int radius, GraphicUtils.Corners corners)
		{
			return GraphicUtils.drawRoundRectangle(rect, radius, corners);
		}

		/// <summary>
		/// With connect true, the first figure of the added path is joined to the last figure
		/// already in the path.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddPath(object path, object addingPath, bool connect)
		{
			((GraphicsPath)path).AddPath((GraphicsPath)addingPath, connect);
		}

		/// <summary>
		/// Filling before DrawPath leaves the outline on top of the fill; reversing the two calls
		/// would paint over the border.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FillPath(object graphics, object brush, object path)
		{
			((Graphics)graphics).FillPath((Brush)brush, (GraphicsPath)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DrawPath(object graphics, object pen, object path)
		{
			((Graphics)graphics).DrawPath((Pen)pen, (GraphicsPath)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DrawLine(object graphics, object pen, int x1, int y1, int x2, int y2)
		{
			((Graphics)graphics).DrawLine((Pen)pen, x1, y1, x2, y2);
		}

		/// <summary>
		/// State is a flag set, so test a bit such as Selected with a bitwise AND rather than
		/// equality.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ListViewItemStates GetDrawItemState(object args)
		{
			return ((DrawListViewItemEventArgs)args).State;
		}

		/// <summary>
		/// Casts to the application's own ListView type, so a plain WinForms list view passed here
		/// throws InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color GetSelectionColor(object listView)
		{
			return ((AlraVia.GUI.BaseControls.ListView)listView).SelectionColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDrawItemGraphics(object args)
		{
			return ((DrawListViewItemEventArgs)args).Graphics;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Rectangle GetDrawItemBounds(object args)
		{
			return ((DrawListViewItemEventArgs)args).Bounds;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetDrawItemIndex(object args)
		{
			return ((DrawListViewItemEventArgs)args).ItemIndex;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color GetWhiteColor()
		{
			return Color.White;
		}

		/// <summary>
		/// Column index 0 is the item's own text column; later indexes match the order sub items
		/// were added.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetDrawSubItemColumnIndex(object args)
		{
			return ((DrawListViewSubItemEventArgs)args).ColumnIndex;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDrawSubItemGraphics(object args)
		{
			return ((DrawListViewSubItemEventArgs)args).Graphics;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTextRenderingHint(object graphics, System.Drawing.Text.TextRenderingHint hint)
		{
			((Graphics)graphics).TextRenderingHint = hint;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Rectangle GetDrawSubItemBounds(object args)
		{
			return ((DrawListViewSubItemEventArgs)args).Bounds;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDrawSubItemItem(object args)
		{
			return ((DrawListViewSubItemEventArgs)args).Item;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemTag(object item)
		{
			return ((ListViewItem)item).Tag;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color GetItemForeColor(object item)
		{
			return ((ListViewItem)item).ForeColor;
		}

		/// <summary>
		/// These four setters mutate the StringFormat passed in, so a shared instance changes every
		/// later DrawString that uses it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormatTrimming(object format, StringTrimming trimming)
		{
			((StringFormat)format).Trimming = trimming;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormatFlags(object format, StringFormatFlags flags)
		{
			((StringFormat)format).FormatFlags = flags;
		}

		/// <summary>
		/// LineAlignment positions text vertically in the layout rectangle, while Alignment in
		/// SetFormatAlignment positions it horizontally.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormatLineAlignment(object format, StringAlignment alignment)
		{
			((StringFormat)format).LineAlignment = alignment;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormatAlignment(object format, StringAlignment alignment)
		{
			((StringFormat)format).Alignment = alignment;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemName(object item)
		{
			return ((ListViewItem)item).Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlFont(object control)
		{
			return ((Control)control).Font;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDrawSubItemSubItem(object args)
		{
			return ((DrawListViewSubItemEventArgs)args).SubItem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSubItemText(object subItem)
		{
			return ((ListViewItem.ListViewSubItem)subItem).Text;
		}

		/// <summary>
		/// Uses the implicit Rectangle-to-RectangleF conversion, so (1, 2, 30, 40) becomes (1f, 2f,
		/// 30f, 40f).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RectangleF ToRectangleF(Rectangle rect)
		{
			return rect;
		}

		/// <summary>
		/// Text wraps and is trimmed inside the layout rectangle according to the format's flags
		/// and trimming.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DrawString(object graphics, object text, object font, object brush, RectangleF layout, object format)
		{
			((Graphics)graphics).DrawString((string)text, (Font)font, (Brush)brush, layout, (StringFormat)format);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DrawRectangle(object graphics, object pen, Rectangle rect)
		{
			((Graphics)graphics).DrawRectangle((Pen)pen, rect);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetItemChecked(object item)
		{
			return ((ListViewItem)item).Checked;
		}

		/// <summary>
		/// The image is scaled to fill the rectangle exactly, without keeping its aspect ratio.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DrawImageInRectangle(object graphics, object image, RectangleF rect)
		{
			((Graphics)graphics).DrawImage((Image)image, rect);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceObject(object name)
		{
			return ResourceManager.GetImage(name);
		}

		/// <summary>
		/// The image is scaled to the given width and height at the given point.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DrawImage(object graphics, object image, int x, int y, int width, int height)
		{
			((Graphics)graphics).DrawImage((Image)image, x, y, width, height);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMouseX(object args)
		{
			return ((MouseEventArgs)args).X;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMouseY(object args)
		{
			return ((MouseEventArgs)args).Y;
		}

		/// <summary>
		/// Expects client coordinates of this list view, which the list view's own MouseEventArgs X
		/// and Y already are.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object HitTestListView(object listView, int x, int y)
		{
			return ((ListView)listView).HitTest(x, y);
		}

		/// <summary>
		/// Item is null when the point falls outside every row, so callers must check it before
		/// use.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHitTestItem(object info)
		{
			return ((ListViewHitTestInfo)info).Item;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Rectangle GetItemBounds(object item)
		{
			return ((ListViewItem)item).Bounds;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetListViewItems(object listView)
		{
			return ((ListView)listView).Items;
		}

		/// <summary>
		/// Changing the item collection while this enumerator is in use invalidates it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemsEnumerator(object items)
		{
			return ((ListView.ListViewItemCollection)items).GetEnumerator();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEnumeratorCurrent(object enumerator)
		{
			return ((System.Collections.IEnumerator)enumerator).Current;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetCheckBoxChecked(object checkBox)
		{
			return ((CheckBox)checkBox).Checked;
		}

		/// <summary>
		/// Control.Invoke runs the delegate on the control's UI thread and blocks the caller until
		/// it returns, handing back the delegate's return value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object InvokeOnControl(object control, object method)
		{
			return ((Control)control).Invoke((Delegate)method);
		}

		/// <summary>
		/// Forwards all seven arguments unchanged; owner, text and caption stay untyped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowMessage(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool flag)
		{
			return Program.Pop(owner, text, caption, buttons, defaultButton, icon, flag);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSettingString(object key)
		{
			return Reason.rsEngine.Settings.getSettingString((string)key);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static SubscriptionManager.SubscriptionStatuses GetSubscriptionStatus()
		{
			return SubscriptionManager.getSubscriptionStatus();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentLanguage()
		{
			return LanguageManager.CurrentLanguage;
		}

		/// <summary>
		/// Uses ordinal string equality, which accepts nulls: two nulls compare equal and null
		/// against text compares unequal.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringsEqual(object first, object second)
		{
			return (string)first == (string)second;
		}

		/// <summary>
		/// UserControl derives from ContainerControl, so this control can be passed; ParentForm is
		/// null until the control sits on a form.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetParentForm(object control)
		{
			return ((ContainerControl)control).ParentForm;
		}

		/// <summary>
		/// Replaces every occurrence; an empty oldValue throws ArgumentException and a null one
		/// ArgumentNullException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReplaceText(object text, object oldValue, object newValue)
		{
			return ((string)text).Replace((string)oldValue, (string)newValue);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int MaxValue(int first, int second)
		{
			return Math.Max(first, second);
		}

		/// <summary>
		/// The form must be the main form type, otherwise the cast throws before any status update.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void NotifyMainForm(object mainForm, object text, int first, int second)
		{
			((frmMain)mainForm).UpdateStatusSimple((string)text, first, second);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool DetectionExists(object detection, bool value)
		{
			return ((Reason.rsEngine.ScanManager.ScanDetectionObject)detection).exists(value);
		}

		/// <summary>
		/// Returns a ListViewItem array, empty when nothing matches, comparing the key against item
		/// names set through SetItemName without regard to case.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FindItems(object items, object key, bool searchAllSubItems)
		{
			return ((ListView.ListViewItemCollection)items).Find((string)key, searchAllSubItems);
		}

		/// <summary>
		/// Returns null when no item lies at the point.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemAt(object listView, int x, int y)
		{
			return ((ListView)listView).GetItemAt(x, y);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSelectedItems(object listView)
		{
			return ((ListView)listView).SelectedItems;
		}

		/// <summary>
		/// Clear on the selected collection deselects the items; they stay in the list.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ClearSelectedItems(object selectedItems)
		{
			((ListView.SelectedListViewItemCollection)selectedItems).Clear();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemSelected(object item, bool value)
		{
			((ListViewItem)item).Selected = value;
		}

		/// <summary>
		/// Processes pending window messages now, so other event handlers can run re-entrantly
		/// before this returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DoEvents()
		{
			System.Windows.Forms.Application.DoEvents();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static MouseButtons GetMouseButton(object args)
		{
			return ((MouseEventArgs)args).Button;
		}

		/// <summary>
		/// Clicks is 2 for a double-click, which lets one handler tell single from double clicks.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMouseClicks(object args)
		{
			return ((MouseEventArgs)args).Clicks;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Point GetMouseLocation(object args)
		{
			return ((MouseEventArgs)args).Location;
		}

		/// <summary>
		/// The position is taken relative to the given control's client area, matching the mouse
		/// location from that control's events.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ShowDropDown(object dropDown, object control, Point position)
		{
			((System.Windows.Forms.ToolStripDropDown)dropDown).Show((Control)control, position);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetSelectedItemsCount(object selectedItems)
		{
			return ((ListView.SelectedListViewItemCollection)selectedItems).Count;
		}

		/// <summary>
		/// Valid indexes run from 0 to GetSelectedItemsCount minus 1; any other index throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSelectedItemAt(object selectedItems, int index)
		{
			return ((ListView.SelectedListViewItemCollection)selectedItems)[index];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetToolStripItemVisible(object item, bool value)
		{
			((System.Windows.Forms.ToolStripItem)item).Visible = value;
		}

		/// <summary>
		/// Paired with GetDefaultCursor so a busy period can set and later restore the control
		/// cursor.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetWaitCursor()
		{
			return Cursors.WaitCursor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlCursor(object control, object cursor)
		{
			((Control)control).Cursor = (Cursor)cursor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileSha1(object file)
		{
			return ((Reason.rsEngine.FileObject)file).SHA1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat4(object first, object second, object third, object fourth)
		{
			return string.Concat((string)first, (string)second, (string)third, (string)fourth);
		}

		/// <summary>
		/// Strips leading and trailing white space, so "  abc \n" becomes "abc"; a null text throws
		/// NullReferenceException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object TrimText(object text)
		{
			return ((string)text).Trim();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileSignerName(object file)
		{
			return ((FileObject)file).FileSignerName;
		}

		/// <summary>
		/// The first string must be non-null; with OrdinalIgnoreCase, "ABC" and "abc" are equal,
		/// and a null second string gives false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool EqualsWithComparison(object first, object second, StringComparison comparison)
		{
			return ((string)first).Equals((string)second, comparison);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FormatDate(DateTime date)
		{
			return LanguageManager.FormatDate(date);
		}

		/// <summary>
		/// X509Certificate2 derives from X509Certificate, so either certificate type passes these
		/// casts.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCertificateIssuer(object certificate)
		{
			return ((System.Security.Cryptography.X509Certificates.X509Certificate)certificate).Issuer;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCertificateSubject(object certificate)
		{
			return ((System.Security.Cryptography.X509Certificates.X509Certificate)certificate).Subject;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCertificateExpiration(object certificate)
		{
			// Returns the expiration as a string formatted for local time, not as a DateTime.
			return ((System.Security.Cryptography.X509Certificates.X509Certificate)certificate).GetExpirationDateString();
		}

		/// <summary>
		/// The browser object must be the engine's detection browser type, otherwise the cast
		/// throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBrowserObjectType(object browserObject)
		{
			return ((Reason.rsEngine.ScanManager.ScanDetectionObject.DetectionBrowserObject)browserObject).DisplayObjectType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBrowserName(object browserObject)
		{
			return ((Reason.rsEngine.ScanManager.ScanDetectionObject.DetectionBrowserObject)browserObject).BrowserName;
		}

		/// <summary>
		/// Restores the normal cursor after a wait cursor was set through SetControlCursor.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDefaultCursor()
		{
			return Cursors.Default;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemText(object item)
		{
			return ((ListViewItem)item).Text;
		}
	}
}
