/*
 * Holds one-line static forwarders for the home feature control, each taking its arguments as
 * object, casting them to the concrete type and making a single framework or application call. The
 * calls cover control properties and UI-thread marshalling, string handling, dates and settings,
 * subscription, license, protection and proxy state, GDI+ drawing, and control layout setup. No
 * state is kept; the only instance member, DisposeBase, is reached through DisposeContainer. A
 * wrong argument type throws InvalidCastException at the cast, and a null reference passes the
 * cast and then throws when its member is used, except where the call itself accepts nulls.
 * NoInlining keeps every forwarder a separate call.
 */
using Reason;
using AlraVia;
using AlraVia.Managers;
using System;
using Reason.garraRen;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using AlraVia.GUI.Utilities;
using System.Threading;

namespace AlraVia.Features;

internal partial class ctlFeature_Home : UserControl
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetVisible(object control, bool visible)
	{
		((Control)control).Visible = visible;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool QueueWorkItem(object callback)
	{
		// The callback runs later on a pool thread with a null state object, so anything it does
		// to controls has to go back through InvokeOnControl; the result is true when the item was
		// queued.
		return ThreadPool.QueueUserWorkItem((WaitCallback)callback);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void LogError(object arg1, object arg2, object arg3, object arg4, object exception)
	{
		// All four text arguments are cast to string, so a non-string value throws before anything
		// is logged.
		LogManager.logError((string)arg1, (string)arg2, (string)arg3, (string)arg4, (Exception)exception);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool AlwaysTrue()
	{
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool AlwaysFalse()
	{
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void DisposeObject(object disposable)
	{
		((IDisposable)disposable).Dispose();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void DisposeComponent(object component)
	{
		((Component)component).Dispose();
	}

	/// <summary>
	/// The cast accepts only this control type, so passing any other UserControl throws
	/// InvalidCastException instead of disposing it.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void DisposeContainer(object container, bool disposing)
	{
		((ctlFeature_Home)container).DisposeBase(disposing);
	}

	// UserControl's Dispose(bool), called non-virtually so that an override which routes here
	// does not recurse.
	private void DisposeBase(bool disposing)
	{
		base.Dispose(disposing);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object ReplaceText(object text, object oldValue, object newValue)
	{
		// Every occurrence is replaced, for example "a-b-c" with "-" to "+" gives "a+b+c"; a null
		// or empty oldValue makes string.Replace throw.
		return ((string)text).Replace((string)oldValue, (string)newValue);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool GetInvokeRequired(object control)
	{
		// InvokeRequired is false both on the owning thread and when no window handle exists yet,
		// so GetIsHandleCreated is what tells those two cases apart.
		return ((Control)control).InvokeRequired;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object InvokeOnControl(object control, object method)
	{
		// Control.Invoke blocks the calling thread until the delegate has run on the control's UI
		// thread and returns that delegate's return value, or null for a void delegate.
		return ((Control)control).Invoke((Delegate)method);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static DateTime GetSettingDateTime(object key)
	{
		return Settings.getSettingDateTime((string)key);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool IsLater(DateTime first, DateTime second)
	{
		// Strictly later: two equal DateTime values give false.
		return first > second;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool StringEquals(object text, object other)
	{
		// Ordinal comparison; a null text throws here, whereas StringsEqual below treats two nulls
		// as equal and null versus text as unequal.
		return ((string)text).Equals((string)other);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object FormatLocalizedDate(DateTime date)
	{
		return LanguageManager.FormatDate(date);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static DateTime GetNow()
	{
		// Local clock time with Kind Local; two readings can differ by less than the system timer
		// resolution even when called far apart in code.
		return DateTime.Now;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object FormatTimeSpan(TimeSpan span, bool ago)
	{
		return StringUtils.FormatTimeSpanDisplay(span, ago);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object Concat3(object first, object second, object third)
	{
		// string.Concat treats a null part as empty, so ("a", null, "c") gives "ac".
		return string.Concat((string)first, (string)second, (string)third);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool GetScanRunning()
	{
		return Program.ScanRunning;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetLength(object text)
	{
		return ((string)text).Length;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static SubscriptionManager.SubscriptionStatuses GetSubscriptionStatus()
	{
		return SubscriptionManager.getSubscriptionStatus();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static ConfigurationManager.LicenseModes GetLicenseMode()
	{
		return ConfigurationManager.LicenseMode;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetSubscriptionDaysRemaining()
	{
		return SubscriptionManager.getSubscriptionDaysRemaining();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetTrialDaysRemaining()
	{
		return SubscriptionManager.getTrialDaysRemaining();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetCurrentVersion()
	{
		return Program.CurrentVersion;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool IsAutoRenew(bool flag, object value)
	{
		return SubscriptionManager.isAutoRenew(flag);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool StringsEqual(object text, object other)
	{
		return (string)text == (string)other;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object ConcatAll(object parts)
	{
		// Null elements count as empty strings, but a null array makes string.Concat throw
		// ArgumentNullException.
		return string.Concat((string[])parts);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetResource(object key)
	{
		return ResourceManager.GetImage(key);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetLabelImage(object label, object image)
	{
		((Label)label).Image = (Image)image;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void OpenWebBrowser(object url, bool newWindow, bool activate)
	{
		ProcessesUtils.executeProcessWebBrowser((string)url, newWindow, activate);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ShowFeature(frmMain.Features feature, object argument)
	{
		// The feature value and argument are passed to Program.OK8jZSVd5J unchanged.
		Program.OK8jZSVd5J(feature, argument);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool GetEnabled(object control)
	{
		return ((Control)control).Enabled;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetEnabled(object control, bool enabled)
	{
		((Control)control).Enabled = enabled;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool StringContains(object text, object value)
	{
		// Contains compares ordinally, while StringIndexOf and StringStartsWith below use the
		// current culture, so the same pair can match in one and not the other.
		return ((string)text).Contains((string)value);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int StringIndexOf(object text, object value)
	{
		// Returns -1 when value is absent and 0 when value is empty; for "version 2" and " " the
		// result is 7.
		return ((string)text).IndexOf((string)value);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object Substring(object text, int startIndex, int length)
	{
		// ("abcdef", 1, 3) gives "bcd"; a start or length that runs past the end throws
		// ArgumentOutOfRangeException.
		return ((string)text).Substring(startIndex, length);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object TrimText(object text)
	{
		// Only leading and trailing white space goes; inner spaces stay, so "  a b  " becomes "a
		// b".
		return ((string)text).Trim();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object Concat4(object first, object second, object third, object fourth)
	{
		return string.Concat((string)first, (string)second, (string)third, (string)fourth);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetTag(object control, object tag)
	{
		((Control)control).Tag = tag;
	}

	/// <summary>
	/// Visible reads false for a control whose parent is hidden, even right after
	/// SetVisible(control, true).
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool GetVisible(object control)
	{
		return ((Control)control).Visible;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void InvalidateControl(object control)
	{
		((Control)control).Invalidate();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static double RoundValue(double value)
	{
		// Math.Round rounds halves to the even neighbour: 2.5 gives 2 and 3.5 gives 4.
		return Math.Round(value);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetGraphics(object paintArgs)
	{
		// This Graphics belongs to the paint event and is valid only while its handler runs; the
		// handler must not keep or dispose it.
		return ((PaintEventArgs)paintArgs).Graphics;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetSmoothingMode(object graphics, SmoothingMode smoothingMode)
	{
		((Graphics)graphics).SmoothingMode = smoothingMode;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void FillRectangle(object graphics, object brush, Rectangle rectangle)
	{
		((Graphics)graphics).FillRectangle((Brush)brush, rectangle);
	}

	/// <summary>
	/// AddRectangle adds a closed figure of its own, so the rectangle is not joined to earlier
	/// figures in the path.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddRectangleToPath(object path, Rectangle rectangle)
	{
		((GraphicsPath)path).AddRectangle(rectangle);
	}

	/// <summary>
	/// The result is typed object; AddPathToPath, FillPath and DrawPath cast their path argument to
	/// GraphicsPath, so they can take it only if drawRoundRectangle yields a GraphicsPath.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object CreateRoundRectangle(Rectangle rectangle, int radius, GraphicUtils.Corners corners)
	{
		return GraphicUtils.drawRoundRectangle(rectangle, radius, corners);
	}

	/// <summary>
	/// With connect true, the first figure of the added path is joined to the last figure already
	/// in the path if the two are open; false keeps them as separate figures.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddPathToPath(object path, object addingPath, bool connect)
	{
		((GraphicsPath)path).AddPath((GraphicsPath)addingPath, connect);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Color GetWhite()
	{
		return Color.White;
	}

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
	internal static object GetTag(object control)
	{
		return ((Control)control).Tag;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetSettingInt32(object key)
	{
		return Settings.getSettingInt32((string)key);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int MaxValue(int first, int second)
	{
		// Returns the larger value, for example (3, 7) gives 7; equal inputs return that value.
		return Math.Max(first, second);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool IsProtectionActive()
	{
		return ProtectionManagerClient.IsActive;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool IsProtectionStarting()
	{
		return ProtectionManagerClient.IsStarting;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static long GetDelayRTP()
	{
		return Program.DelayRTP;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool IsControlDisposed(object control)
	{
		return ((Control)control).IsDisposed;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool GetIsHandleCreated(object control)
	{
		return ((Control)control).IsHandleCreated;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool GetIsDisposed(object control)
	{
		return ((Control)control).IsDisposed;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object InvokeDelegate(object control, object method)
	{
		return ((Control)control).Invoke((Delegate)method);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetSettingString(object key)
	{
		return Settings.getSettingString((string)key);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool CanConnectToApi(bool noProxies)
	{
		return APIManager.canConnectToAPI(noProxies);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static APIManager.ProxyTypes GetCurrentProxyType()
	{
		return APIManager.getCurrentProxyType();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool RequiresWebProxy()
	{
		return NetUtils.requiresWebProxy();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetWidth(object control)
	{
		return ((Control)control).Width;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetHeight(object control)
	{
		return ((Control)control).Height;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void DrawLine(object graphics, object pen, int x1, int y1, int x2, int y2)
	{
		((Graphics)graphics).DrawLine((Pen)pen, x1, y1, x2, y2);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetTextRenderingHint(object graphics, System.Drawing.Text.TextRenderingHint textRenderingHint)
	{
		((Graphics)graphics).TextRenderingHint = textRenderingHint;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static Rectangle GetClientRectangle(object control)
	{
		// The client area excludes borders and starts at (0, 0), so its Width and Height can be
		// smaller than GetWidth and GetHeight.
		return ((Control)control).ClientRectangle;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void FillEllipse(object graphics, object brush, Rectangle rectangle)
	{
		((Graphics)graphics).FillEllipse((Brush)brush, rectangle);
	}

	/// <summary>
	/// Alignment sets horizontal placement within the layout rectangle passed to DrawString;
	/// SetLineAlignment sets vertical placement, and Center for both centres the text.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetAlignment(object format, StringAlignment alignment)
	{
		((StringFormat)format).Alignment = alignment;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetLineAlignment(object format, StringAlignment alignment)
	{
		((StringFormat)format).LineAlignment = alignment;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool StringStartsWith(object text, object value)
	{
		// Culture-sensitive like StringIndexOf; an empty value returns true.
		return ((string)text).StartsWith((string)value);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetFont(object control)
	{
		// Returns the control's Font, which is inherited from the parent when none is set on the
		// control itself.
		return ((Control)control).Font;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetFontFamily(object font)
	{
		return ((Font)font).FontFamily;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void DrawString(object graphics, object text, object font, object brush, RectangleF layoutRectangle, object format)
	{
		((Graphics)graphics).DrawString((string)text, (Font)font, (Brush)brush, layoutRectangle, (StringFormat)format);
	}

	/// <summary>
	/// Layout calls nest by count, so each SuspendLayout keeps layout off until a matching
	/// ResumeLayout on the same control brings the count back to zero.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SuspendControlLayout(object control)
	{
		((Control)control).SuspendLayout();
	}

	/// <summary>
	/// Marks the start of batched initialisation on an ISupportInitialize component; property
	/// changes may be deferred until its EndInit.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void BeginInit(object initializable)
	{
		((ISupportInitialize)initializable).BeginInit();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SuspendChildLayout(object control)
	{
		((Control)control).SuspendLayout();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetControls(object control)
	{
		return ((Control)control).Controls;
	}

	/// <summary>
	/// Adding a control that already has a parent moves it out of that parent's collection.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddControl(object controls, object control)
	{
		((Control.ControlCollection)controls).Add((Control)control);
	}

	/// <summary>
	/// Docked controls are laid out in reverse order of their place in the Controls collection, so
	/// the order of AddControl calls changes where each docked child ends up.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetDock(object control, DockStyle dockStyle)
	{
		((Control)control).Dock = dockStyle;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetLocation(object control, Point location)
	{
		((Control)control).Location = location;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetName(object control, object name)
	{
		((Control)control).Name = (string)name;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetSize(object control, Size size)
	{
		((Control)control).Size = size;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetTabIndex(object control, int tabIndex)
	{
		((Control)control).TabIndex = tabIndex;
	}

	/// <summary>
	/// Each call adds another subscription, so adding the same handler twice makes it run twice per
	/// paint.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void AddPaintHandler(object control, object handler)
	{
		((Control)control).Paint += (PaintEventHandler)handler;
	}

}
