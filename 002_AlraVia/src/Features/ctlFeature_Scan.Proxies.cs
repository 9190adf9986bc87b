/*
 * Wraps single framework and application calls in static methods that take most operands as object
 * and cast them back to GDI+, WinForms, string, timer, scan-result and manager types before
 * passing them on. The methods keep no fields and share no state, so call order matters only where
 * the wrapped API needs it, such as SuspendLayout before its matching ResumeLayout, or BeginInit
 * before EndInit. Because the parameters are untyped, a wrong type shows up only at runtime.
 * Direct casts throw InvalidCastException, while the wrappers that use as pass null on to the
 * wrapped call.
 */
using ByteFence.BaseControls;
using AlraVia.GUI.HtmlRenderer.Core.Entities;
using AlraVia.GUI.Utilities;
using AlraVia.Managers;
using ByteFence.Properties;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace AlraVia.Features
{
	internal partial class ctlFeature_Scan : UserControl
	{
		internal static int MaxValue(int b, int e)
		{
			return Math.Max(b, e);
		}

		internal static int MinValue(int b, int e)
		{
			return Math.Min(b, e);
		}

		internal static void ProgramActionWithValue(int b)
		{
			Program.dCejh8a5DG(b);
		}

		internal static void InvalidateControl(object b)
		{
			((Control)b).Invalidate();
		}

		/// <summary>
		/// Math.Round without a MidpointRounding argument rounds halves to the nearest even
		/// integer, so 2.5 gives 2 and 3.5 gives 4, and the result stays a double.
		/// </summary>
		internal static double RoundValue(double b)
		{
			return Math.Round(b);
		}

		/// <summary>
		/// The Graphics belongs to the paint event and is valid only while that handler runs, so it
		/// should not be kept or disposed by the caller.
		/// </summary>
		internal static object GetPaintGraphics(object b)
		{
			return ((PaintEventArgs)b).Graphics;
		}
		
		/// <summary>
		/// The mode applies to every later draw call on the same Graphics, so FillPath and DrawPath
		/// draw antialiased edges only if this runs first; SmoothingMode.Invalid throws
		/// ArgumentException.
		/// </summary>
		internal static void SetSmoothingMode(object b, SmoothingMode e)
		{
			((Graphics)b).SmoothingMode = e;
		}
		
		/// <summary>
		/// e is cast with as, so an argument that is not a Brush reaches FillRectangle as null,
		/// which throws ArgumentNullException.
		/// </summary>
		internal static void FillRectangle(object b, object e, Rectangle m)
		{
			((Graphics)b).FillRectangle(e as Brush, m);
		}

		internal static void AddPathRectangle(object b, Rectangle e)
		{
			((GraphicsPath)b).AddRectangle(e);
		}

		/// <summary>
		/// The result is returned as object; AddPathToPath, FillPath and DrawPath use as casts to
		/// GraphicsPath, so anything else arrives there as null.
		/// </summary>
		internal static object CreateRoundRectangle(Rectangle b, int e, GraphicUtils.Corners m)
		{
			return GraphicUtils.drawRoundRectangle(b, e, m);
		}

		/// <summary>
		/// With m true the added figure is connected to the last open figure of b; with false it
		/// starts a separate figure.
		/// </summary>
		internal static void AddPathToPath(object b, object e, bool m)
		{
			((GraphicsPath)b).AddPath(e as GraphicsPath, m);
		}

		internal static void FillPath(object b, object e, object m)
		{
			((Graphics)b).FillPath(e  as Brush, m as GraphicsPath);
		}
		
		internal static void DrawPath(object b, object e, object m)
		{
			((Graphics)b).DrawPath(e as Pen, m as GraphicsPath);
		}

		/// <summary>
		/// Draws from point (m, o) to point (r, s) in the current coordinate space of the Graphics.
		/// </summary>
		internal static void DrawLine(object b, object e, int m, int o, int r, int s)
		{
			((Graphics)b).DrawLine(e as Pen, m, o, r, s);
		}

		internal static object GetCurrentLanguage()
		{
			return LanguageManager.CurrentLanguage;
		}
		
		/// <summary>
		/// A null operand concatenates as an empty string, so ConcatTwo("a", null) returns "a"; a
		/// non-string operand throws InvalidCastException rather than being converted.
		/// </summary>
		internal static object ConcatTwo(object b, object e)
		{
			return (string)b + (string)e;
		}

		/// <summary>
		/// NoInlining keeps this and the other marked wrappers as separate call frames.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ProgramCheckA(object b, bool e)
		{
			return Program.Wy8jeZ2uBh(b, e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ProgramCheckB(object b, bool e)
		{
			return Program.wDhj2FN38W(b, e);
		}

		internal static int CountCriticalDetections(object b)
		{
			return ((ScanManager.ScanResults)b).countScanDetectionObjects_Critical();
		}

		internal static bool CheckFormState(object b)
		{
			return ((frmBase)b).HAj9Qxj32();
		}

		internal static void ShowAlert(AlertManager.AlertTypes b, object e)
		{
			AlertManager.HqThFKKLuj(b, e as Image);
		}

		internal static object GetResourceById(int b)
		{
			return ResourceManager.E8D0e3ZjKW(b);
		}

		/// <summary>
		/// string.Concat treats null elements as empty but throws ArgumentNullException for a null
		/// array; an object[] cannot be cast to string[], and ConcatObjects handles it instead by
		/// calling ToString on each element.
		/// </summary>
		internal static object ConcatStrings(object b)
		{
			return string.Concat((string[])b);
		}

		internal static object ConcatObjects(object b)
		{
			return string.Concat((object[])b);
		}
		
		internal static void SetAlertState(bool b)
		{
			AlertManager.eMqhQ0xqC6(b);
		}

		internal static object ConcatFour(object b, object e, object m, object o)
		{
			return (string)b + (string)e + (string)m + (string)o;
		}

		/// <summary>
		/// The cast needs exactly Dictionary&lt;string, string&gt;; a dictionary with other type
		/// arguments throws InvalidCastException.
		/// </summary>
		internal static int GetDictionaryCount(object b)
		{
			return ((Dictionary<string, string>)b).Count;
		}

		internal static bool IsProtectionManagerActive()
		{
			return ProtectionManagerClient.IsActive;
		}

		internal static object ConcatThree(object b, object e, object m)
		{
			return (string)b + (string)e + (string)m;
		}

		internal static int GetControlHeight(object b)
		{
			return ((Control)b).Height;
		}

		internal static int GetControlWidth(object b)
		{
			return ((Control)b).Width;
		}
		
		internal static bool IsIcbBuild()
		{
			return Program.IsICB;
		}

		/// <summary>
		/// Timer here is System.Windows.Forms.Timer: Interval is in milliseconds and must be
		/// greater than zero, otherwise ArgumentOutOfRangeException, and Tick handlers run on the
		/// UI thread.
		/// </summary>
		internal static void SetTimerInterval(object b, int e)
		{
			((Timer)b).Interval = e;
		}

		/// <summary>
		/// Each += adds one more invocation, so subscribing the same handler twice makes it run
		/// twice per tick.
		/// </summary>
		internal static void AddTimerTick(object b, object e)
		{
			((Timer)b).Tick += (EventHandler)e;
		}

		internal static void StartTimer(object b)
		{
			((Timer)b).Start();
		}

		internal static void StopTimer(object b)
		{
			((Timer)b).Stop();
		}

		/// <summary>
		/// Removal matches by delegate equality, meaning the same method and target; removing a
		/// handler that was never added does nothing.
		/// </summary>
		internal static void RemoveTimerTick(object b, object e)
		{
			((Timer)b).Tick -= (EventHandler)e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ProgramOpenFeature(frmMain.Features b, object e)
		{
			Program.OK8jZSVd5J(b, e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetBannerCount(object b)
		{
			return ((List<ctlFeature_Scan.Banners>)b).Count;
		}

		/// <summary>
		/// Invoke blocks the calling thread until the UI thread has run the delegate, then returns
		/// the delegate's return value, or null for a void delegate.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object InvokeOnControl(object b, object e)
		{
			return ((Control)b).Invoke((Delegate)e);
		}
		
		/// <summary>
		/// A null b throws NullReferenceException, because the property is read without a null
		/// check; any other type throws InvalidCastException.
		/// </summary>
		internal static bool HasScanDetections(object b)
		{
			return ((ScanManager.ScanResults)b).HasScanDetections;
		}

		internal static int CountScanDetections(object b)
		{
			return ((ScanManager.ScanResults)b).countScanDetectionObjects;
		}

		internal static int CountScanDetectionsByRisk(object b, ScanObject.Risks e)
		{
			return ((ScanManager.ScanResults)b).countScanDetectionObjects_byRisk(e);
		}

		internal static int CountDetectionObjects(object b)
		{
			return ((List<ScanManager.ScanDetectionObject>)b).Count;
		}

		/// <summary>
		/// GetBrowserNameShort and GetDisplayObjectTypeShort use direct casts, so any object that
		/// is not a DetectionBrowserObject throws InvalidCastException there.
		/// </summary>
		internal static object GetDetectionObject(object b)
		{
			return ((ScanManager.ScanDetectionObject)b).DetectionObject;
		}

		internal static object GetBrowserNameShort(object b)
		{
			return ((ScanManager.ScanDetectionObject.DetectionBrowserObject)b).BrowserNameShort;
		}

		internal static object GetDisplayObjectTypeShort(object b)
		{
			return ((ScanManager.ScanDetectionObject.DetectionBrowserObject)b).DisplayObjectTypeShort;
		}

        internal static void AlertWithValue(int b)
        {
            AlertManager.SvChpAuR6K(b);
        }
		
		internal static bool IsQuietMode()
		{
			return Program.QuiteMode;
		}

		/// <summary>
		/// o is cast with as, so anything other than an rsBrowserSettings arrives as null.
		/// </summary>
		internal static void ProgramBrowserAction(bool b, bool e, bool m, object o)
		{
			Program.RkPjTEEYJJ(b, e, m, o as rsBrowserSettings);
		}

		internal static bool IsOobeQuietMode()
		{
			return Program.OOBEModeQuite;
		}

		/// <summary>
		/// m is unboxed, so a null m throws NullReferenceException instead of arriving as null.
		/// </summary>
		internal static void ProgramComputerAction(bool b, bool e, object m)
		{
			Program.MVdjF36cIo(b, e, (rsComputerManagement.ComputerTypes)m);
		}

		/// <summary>
		/// On Windows this is "\r\n".
		/// </summary>
		internal static object GetNewLine()
		{
			return Environment.NewLine;
		}

		/// <summary>
		/// An empty e throws ArgumentException, and a null m removes every occurrence, so "a-b-c"
		/// with "-" and null gives "abc".
		/// </summary>
		internal static object StringReplace(object b, object e, object m)
		{
			return ((string)b).Replace((string)e, (string)m);
		}

		/// <summary>
		/// The string overload compares with the current culture, and returns -1 when e is absent
		/// and 0 when e is empty.
		/// </summary>
		internal static int StringIndexOf(object b, object e)
		{
			return ((string)b).IndexOf((string)e);
		}

		/// <summary>
		/// The search starts at index m, so "abcabc" searched for "c" from 3 gives 5; an m past the
		/// length throws ArgumentOutOfRangeException.
		/// </summary>
		internal static int StringIndexOfFrom(object b, object e, int m)
		{
			return ((string)b).IndexOf((string)e, m);
		}

		/// <summary>
		/// Removes m characters starting at e, so "hello" with 1 and 2 gives "hlo"; e + m past the
		/// end throws ArgumentOutOfRangeException.
		/// </summary>
		internal static object StringRemove(object b, int e, int m)
		{
			return ((string)b).Remove(e, m);
		}

		/// <summary>
		/// Unlike InvokeOnControl, this returns an IAsyncResult at once, and the delegate runs
		/// later on the UI thread.
		/// </summary>
		internal static object BeginInvokeOnControl(object b, object e)
		{
			return ((Control)b).BeginInvoke((Delegate)e);
		}
		
		/// <summary>
		/// Returns the same StringBuilder so calls can chain; each appended line ends with
		/// Environment.NewLine.
		/// </summary>
		internal static object AppendLine(object b, object e)
		{
			return ((StringBuilder)b).AppendLine((string)e);
		}

		internal static object FormatDateTime(DateTime b)
		{
			return LanguageManager.uVu0Jo2MwA(b);
		}

		internal static object GetImageSource(object b)
		{
			return ((HtmlImageLoadEventArgs)b).Src;
		}

		/// <summary>
		/// Culture-sensitive like StringIndexOf, and an empty e always gives true.
		/// </summary>
		internal static bool StringStartsWith(object b, object e)
		{
			return ((string)b).StartsWith((string)e);
		}

		internal static object GetResourceByName(object b)
		{
			return ResourceManager.GetImage(b);
		}

		internal static void SetImageLoadHandled(object b, bool e)
		{
			((HtmlImageLoadEventArgs)b).Handled = e;
		}

		internal static void InvokeImageLoadCallback(object b, object e)
		{
			((HtmlImageLoadEventArgs)b).Callback(e as Image);
		}

		internal static object GetControlTag(object b)
		{
			return ((Control)b).Tag;
		}

		internal static object ApplyCaption(object b, object e)
		{
			return Program.AMxjzgY9pg(b, e);
		}
		
		internal static void OpenWebBrowser(object b, bool e, bool m)
		{
			ProcessesUtils.executeProcessWebBrowser((string)b, e, m);
		}

		/// <summary>
		/// An empty handle yields null rather than throwing.
		/// </summary>
		internal static Type GetTypeFromHandle(RuntimeTypeHandle b)
		{
			return Type.GetTypeFromHandle(b);
		}

		/// <summary>
		/// SuspendLayout calls nest, and layout resumes only after an equal number of ResumeLayout
		/// calls; SuspendLayoutOf does exactly the same.
		/// </summary>
		internal static void SuspendControlLayout(object b)
		{
			((Control)b).SuspendLayout();
		}

		internal static void BeginInitialize(object b)
		{
			((ISupportInitialize)b).BeginInit();
		}

		internal static void SuspendLayoutOf(object b)
		{
			((Control)b).SuspendLayout();
		}

		/// <summary>
		/// Alpha is fixed at 255, and each component must lie in 0 to 255, so ColorFromRgb(256, 0,
		/// 0) throws ArgumentException.
		/// </summary>
		internal static Color ColorFromRgb(int b, int e, int m)
		{
			return Color.FromArgb(b, e, m);
		}

		internal static object GetControls(object b)
		{
			return ((Control)b).Controls;
		}

		/// <summary>
		/// Adding sets e's Parent to the collection's owner, and a control that already has another
		/// parent is moved out of that parent's collection.
		/// </summary>
		internal static void AddControl(object b, object e)
		{
			((Control.ControlCollection)b).Add((Control)e);
		}

		internal static void SetDock(object b, DockStyle e)
		{
			((Control)b).Dock = e;
		}

		internal static void SetLocation(object b, Point e)
		{
			((Control)b).Location = e;
		}

		internal static void SetName(object b, object e)
		{
			((Control)b).Name = (string)e;
		}

		internal static void SetSize(object b, Size e)
		{
			((Control)b).Size = e;
		}

		internal static void SetTabIndex(object b, int e)
		{
			((Control)b).TabIndex = e;
		}

		internal static void SetAnchor(object b, AnchorStyles e)
		{
			((Control)b).Anchor = e;
		}

		internal static object GetInfoImage()
		{
			return Resources.PAiJ9OnEnc();
		}
		
		/// <summary>
		/// A static event keeps its subscribers reachable, so a handler left attached keeps the
		/// control alive; only a delegate equal to the one added is removed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RemoveScanErrorHandler(object b)
		{
			ScanManager.ScanErrorEvent -= (ScanManager.ScanErrorEventHandler)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RemoveScanCategoryHandler(object b)
		{
			ScanManager.ScanCategoryEvent -= (ScanManager.ScanCategoryEventHandler)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeComponent(object b)
		{
			((Component)b).Dispose();
		}

		/// <summary>
		/// Setting Enabled to true has the same effect as StartTimer, and false the same as
		/// StopTimer.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTimerEnabled(object b, bool e)
		{
			((Timer)b).Enabled = e;
		}

		/// <summary>
		/// Gives static code a way to reach DisposeBase, which is private to the instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeContainer(object b, bool e)
		{
			((ctlFeature_Scan)b).DisposeBase(e);
		}

		// UserControl's Dispose(bool), called non-virtually so that an override which routes here
		// does not recurse.
		private void DisposeBase(bool e)
		{
			base.Dispose(e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetStringListCount(object b)
		{
			return ((List<string>)b).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void MainFormActionA(object b)
		{
			((frmMain)b).gYbPedXkhd();
		}

		/// <summary>
		/// Returns null when the control is not placed on a form.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetParentForm(object b)
		{
			return ((ContainerControl)b).ParentForm;
		}

		/// <summary>
		/// Blocks until the dialog closes; e becomes the owner window, so the dialog stays above
		/// it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowDialogWithOwner(object b, object e)
		{
			return ((Form)b).ShowDialog((IWin32Window)e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void MainFormActionB(object b)
		{
			((frmMain)b).CHpP2YkNhu();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowMessageBox(object b, object e, object m, MessageBoxButtons o, MessageBoxDefaultButton r, MessageBoxIcon s, bool @as)
		{
			return Program.dJEjmoGdjp(b, e, m, o, r, s, @as);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlEnabled(object b, bool e)
		{
			((Control)b).Enabled = e;
		}

		/// <summary>
		/// Handles all queued window messages before returning, so clicks, timer ticks and other
		/// handlers can run re-entrantly inside the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DoEvents()
		{
			Application.DoEvents();
		}

		/// <summary>
		/// Control.BeginInvoke on a disposed control throws, so this is the check to make before
		/// BeginInvokeDelegate.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsControlDisposed(object b)
		{
			return ((Control)b).IsDisposed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object BeginInvokeDelegate(object b, object e)
		{
			return ((Control)b).BeginInvoke((Delegate)e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ProgramActionA(bool b)
		{
			Program.tH37AtdSe5(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void MainFormActionC(object b)
		{
			((frmMain)b).NeXPo7UXlX();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void MainFormActionD(object b)
		{
			((frmMain)b).vTkPpnkZn1();
		}

		/// <summary>
		/// Takes one more int than ShowMessageBox and returns void, so any DialogResult is
		/// discarded.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ShowMessageBoxEx(object b, object e, object m, MessageBoxButtons o, MessageBoxDefaultButton r, MessageBoxIcon s, bool @as, int by)
		{
			Program.p7bj4cZtTp(b, e, m, o, r, s, @as, by);
		}

		/// <summary>
		/// m is cast directly to string, so a non-string throws InvalidCastException while null
		/// passes through.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void MainFormOpenFeature(object b, frmMain.Features e, object m)
		{
			((frmMain)b).k8kP4kyYgf(e, (string)m);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static SubscriptionManager.SubscriptionStatuses GetSubscriptionStatus()
		{
			return Program.Epj7qfwOyj();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ConfigurationCheck()
		{
			return ConfigurationManager.oBK9i3IaVx();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetTrialDays()
		{
			return SubscriptionManager.getTrialDays();
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ProgramActionB(bool b)
		{
			Program.Ums7sCMWO6(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ProgramActionC(bool b)
		{
			Program.vik7E7yVv9(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ProgramActionD()
		{
			Program.GFMjrYvQV8();
		}
    }
}
