/*
 * Gives the main form a set of static one-call wrappers over WinForms, GDI+, process, reflection,
 * marshaling and string operations, and over the application's own Settings, Program,
 * ResourceManager, BrowserManager and other managers. Most wrappers take their arguments as
 * object, cast them to the concrete type, and return the single call's result, boxed as object
 * where it is a reference. A caller that passes an object of the wrong runtime type gets an
 * InvalidCastException, and a null receiver gets a NullReferenceException. The wrappers keep no
 * state and need no call order among themselves, except for pairs such as GetGraphicsHdc and
 * ReleaseGraphicsHdc. Every wrapper is marked NoInlining, so the JIT keeps it as a separate call
 * frame.
 */
namespace AlraVia
{
    using ByteFence.BaseControls;
    using AlraVia.Features;
    using AlraVia.Managers;
    using Microsoft.Win32;
    using Reason;
    using Reason.rsEngine;
    using Reason.rsEngine.Utilities;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Drawing.Drawing2D;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    internal partial class frmMain : frmBase
    {
        /// <summary>
        /// Activate brings the form to the front and focuses it only when the application already
        /// owns the foreground; otherwise Windows may only flash the taskbar button.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ActivateForm(object form)
        {
            ((Form)form).Activate();
        }

        /// <summary>
        /// The cast accepts only FormClosingEventArgs, so this works only inside a FormClosing
        /// handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CloseReason GetCloseReason(object args)
        {
            return ((FormClosingEventArgs)args).CloseReason;
        }

        /// <summary>
        /// The cast is to the base CancelEventArgs, so this also accepts FormClosingEventArgs;
        /// setting true there stops the form from closing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCancel(object args, bool cancel)
        {
            ((CancelEventArgs)args).Cancel = cancel;
        }

        /// <summary>
        /// Forwards to Settings.getSettingString; the name must be a string or null, since any
        /// other type fails the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSettingString(object name)
        {
            return Settings.getSettingString((string)name);
        }

        /// <summary>
        /// Forwards to OSVersion.IsAboveOrEqual; it pairs with IsOsBelowOrEqual to bound a range of
        /// Windows versions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsOsAboveOrEqual(WindowsVersion version)
        {
            return Reason.rsEngine.Utilities.OSVersion.IsAboveOrEqual(version);
        }

        /// <summary>
        /// Forwards all four arguments unchanged to Program.qrxjALfTZs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowProgramNotification(object title, object text, ToolTipIcon icon, int timeout)
        {
            Program.qrxjALfTZs(title, text, icon, timeout);
        }

        /// <summary>
        /// The value is passed through uncast, so Settings.setSetting receives whatever runtime
        /// type the caller supplied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSetting(object name, object value)
        {
            Settings.setSetting((string)name, value);
        }

        /// <summary>
        /// Returns Program.fqP7usjttr unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetProgramFlag()
        {
            return Program.fqP7usjttr();
        }

        /// <summary>
        /// Each call returns a new Process component for the running process; it is not disposed
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentProcess()
        {
            return Process.GetCurrentProcess();
        }

        /// <summary>
        /// Process.Handle opens the process handle the first time it is read and keeps it in the
        /// Process object, so that object must stay alive while the handle is used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IntPtr GetProcessHandle(object process)
        {
            return ((Process)process).Handle;
        }

        /// <summary>
        /// Takes a raw process handle, such as the one from GetProcessHandle, and forwards it to
        /// ProcessesUtils.SupressWorkingSet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SuppressWorkingSet(IntPtr handle)
        {
            ProcessesUtils.SupressWorkingSet(handle);
        }

        /// <summary>
        /// Returns the native result: true when ReleaseCapture succeeded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReleaseMouseCapture()
        {
            return NativeMethods.ReleaseCapture();
        }

        /// <summary>
        /// Uses the IntPtr conversion from int, which sign-extends on 64-bit, so -1 becomes a
        /// pointer with all bits set rather than 0xFFFFFFFF.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IntPtr IntToPointer(int value)
        {
            return (IntPtr)value;
        }

        /// <summary>
        /// SendMessage is synchronous, so it blocks until the target window's procedure has handled
        /// the message and returns its result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IntPtr SendWindowMessage(IntPtr hWnd, uint message, IntPtr wParam, IntPtr lParam)
        {
            return NativeMethods.SendMessage(hWnd, message, wParam, lParam);
        }

        /// <summary>
        /// Location is relative to the control's parent client area, or to the screen for a
        /// top-level form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlLocation(object control, Point location)
        {
            ((Control)control).Location = location;
        }

        /// <summary>
        /// Always returns the named color Color.Black, which compares unequal to an unnamed
        /// Color.FromArgb(255, 0, 0, 0) under ==.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetBlackColor()
        {
            return Color.Black;
        }

        /// <summary>
        /// Size includes the borders and title bar, unlike ClientRectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Size GetFormSize(object form)
        {
            return ((Form)form).Size;
        }

        /// <summary>
        /// Setting Size raises Resize and lays out anchored children again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlSize(object control, Size size)
        {
            ((Control)control).Size = size;
        }

        /// <summary>
        /// Forwards to OSVersion.IsBelowOrEqual.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsOsBelowOrEqual(WindowsVersion version)
        {
            return Reason.rsEngine.Utilities.OSVersion.IsBelowOrEqual(version);
        }

        /// <summary>
        /// Width and Height are the outer size, including borders.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetControlWidth(object control)
        {
            return ((Control)control).Width;
        }

        /// <summary>
        /// Same outer measure as GetControlWidth.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetControlHeight(object control)
        {
            return ((Control)control).Height;
        }

        /// <summary>
        /// The returned Graphics draws into the image's pixels and holds resources until it is
        /// disposed; indexed-pixel images make FromImage throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GraphicsFromImage(object image)
        {
            return Graphics.FromImage((Image)image);
        }

        /// <summary>
        /// Copies a block of the given size from screen point source to point destination on the
        /// target surface; with both at (0,0) and size 200x100, the top-left 200x100 screen pixels
        /// land at the surface's origin.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CopyFromScreen(object graphics, Point source, Point destination, Size size)
        {
            ((Graphics)graphics).CopyFromScreen(source, destination, size);
        }

        /// <summary>
        /// Each component must lie in 0 to 255, else Color.FromArgb throws ArgumentException; alpha
        /// 0 is fully transparent, 255 fully opaque.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color ColorFromArgb(int alpha, int red, int green, int blue)
        {
            return Color.FromArgb(alpha, red, green, blue);
        }

        /// <summary>
        /// ClientRectangle always starts at (0,0) and excludes borders, so it suits painting the
        /// whole client area.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Rectangle GetClientRectangle(object control)
        {
            return ((Control)control).ClientRectangle;
        }

        /// <summary>
        /// The brush is cast to the abstract Brush, so any solid, hatch or gradient brush works.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FillRectangle(object graphics, object brush, Rectangle rectangle)
        {
            ((Graphics)graphics).FillRectangle((Brush)brush, rectangle);
        }

        /// <summary>
        /// Clone returns a separate Image with its own GDI+ resources, which the caller must
        /// dispose apart from the source.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CloneImage(object image)
        {
            return ((Image)image).Clone();
        }

        /// <summary>
        /// The previous background image is not disposed by this assignment.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBackgroundImage(object control, object image)
        {
            ((Control)control).BackgroundImage = (Image)image;
        }

        /// <summary>
        /// While the HDC is held, the same Graphics must not be used for drawing;
        /// ReleaseGraphicsHdc must be called with this HDC before drawing again or disposing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IntPtr GetGraphicsHdc(object graphics)
        {
            return ((Graphics)graphics).GetHdc();
        }

        /// <summary>
        /// PrintWindow asks the window at hWnd to render itself into the device context hdc, for
        /// example one from GetGraphicsHdc; the flags go to the native call unchanged and the
        /// result is true on success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool PrintWindowTo(IntPtr hWnd, IntPtr hdc, uint flags)
        {
            return NativeMethods.PrintWindow(hWnd, hdc, flags);
        }

        /// <summary>
        /// Must be given the HDC that GetGraphicsHdc returned for this same Graphics; releasing
        /// flushes anything drawn through the HDC into the image.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReleaseGraphicsHdc(object graphics, IntPtr hdc)
        {
            ((Graphics)graphics).ReleaseHdc(hdc);
        }

        /// <summary>
        /// Returns the reference the control holds, so disposing it also affects the control's
        /// painting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBackgroundImage(object control)
        {
            return ((Control)control).BackgroundImage;
        }

        /// <summary>
        /// After this call the image can no longer be drawn; a control still referencing it will
        /// fail when painting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeImage(object image)
        {
            ((Image)image).Dispose();
        }

        /// <summary>
        /// Control.Invoke runs the delegate synchronously on the thread that created the control's
        /// handle and blocks the caller until it returns; it throws if the handle does not exist
        /// yet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeDelegate(object control, object method)
        {
            return ((Control)control).Invoke((Delegate)method);
        }

        /// <summary>
        /// ControlCollection.Remove does nothing when the control is not in the collection, and it
        /// does not dispose the removed control.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveControl(object controls, object control)
        {
            ((Control.ControlCollection)controls).Remove((Control)control);
        }

        /// <summary>
        /// The feature argument must be a ctlFeature_Quarantining; the text is cast to string and
        /// passed to rITKMfSSE3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallQuarantiningWithText(object feature, object text)
        {
            ((ctlFeature_Quarantining)feature).rITKMfSSE3((string)text);
        }

        /// <summary>
        /// Passes the int to LmyKOWvLhR on the quarantining feature control.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallQuarantiningWithNumber(object feature, int value)
        {
            ((ctlFeature_Quarantining)feature).LmyKOWvLhR(value);
        }

        /// <summary>
        /// Passes the int to RWbK50h3hO on the quarantining feature control.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallQuarantiningWithOtherNumber(object feature, int value)
        {
            ((ctlFeature_Quarantining)feature).RWbK50h3hO(value);
        }

        /// <summary>
        /// Left and Top are in the parent's client coordinates, matching Location.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetControlLeft(object control)
        {
            return ((Control)control).Left;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetControlTop(object control)
        {
            return ((Control)control).Top;
        }

        /// <summary>
        /// Size is a value type, so changing the returned Size does not resize the control; use
        /// SetControlSize.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Size GetControlSize(object control)
        {
            return ((Control)control).Size;
        }

        /// <summary>
        /// Anchored edges keep their distance to the parent's matching edges when the parent
        /// resizes; Top | Left is the default behavior.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlAnchor(object control, AnchorStyles anchor)
        {
            ((Control)control).Anchor = anchor;
        }

        /// <summary>
        /// The args object must be an object[] whose items match the delegate's parameters in count
        /// and type; a non-array fails the cast before Invoke runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeDelegateWithArgs(object control, object method, object args)
        {
            return ((Control)control).Invoke((Delegate)method, (object[])args);
        }

        /// <summary>
        /// Visible reads false when any parent is hidden, even if the control's own flag is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsControlVisible(object control)
        {
            return ((Control)control).Visible;
        }

        /// <summary>
        /// Lets callers distinguish Normal, Minimized and Maximized before restoring or resizing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FormWindowState GetFormWindowState(object form)
        {
            return ((Form)form).WindowState;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormTopMost(object form, bool topMost)
        {
            ((Form)form).TopMost = topMost;
        }

        /// <summary>
        /// ShowDialog blocks until the form closes and returns its DialogResult; a null owner is
        /// allowed and passes through the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowDialogWithOwner(object form, object owner)
        {
            return ((Form)form).ShowDialog((IWin32Window)owner);
        }

        /// <summary>
        /// StartPosition only takes effect when set before the form is first shown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormStartPosition(object form, FormStartPosition position)
        {
            ((Form)form).StartPosition = position;
        }

        /// <summary>
        /// The Graphics belongs to the Paint event and is valid only during that handler; it must
        /// not be stored or disposed by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPaintGraphics(object args)
        {
            return ((PaintEventArgs)args).Graphics;
        }

        /// <summary>
        /// Draws from (x1, y1) to (x2, y2) in the graphics' coordinate space using the pen's width
        /// and color.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawLine(object graphics, object pen, int x1, int y1, int x2, int y2)
        {
            ((Graphics)graphics).DrawLine((Pen)pen, x1, y1, x2, y2);
        }

        /// <summary>
        /// Forwards the name uncast to ResourceManager.GetImage.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResource(object name)
        {
            return ResourceManager.GetImage(name);
        }

        /// <summary>
        /// Scales the image to fill the rectangle, so a 32x32 image drawn into a 64x64 rectangle is
        /// doubled in both directions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawImage(object graphics, object image, Rectangle rectangle)
        {
            ((Graphics)graphics).DrawImage((Image)image, rectangle);
        }

        /// <summary>
        /// The hint applies only to later text drawn through this Graphics object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextRenderingHint(object graphics, TextRenderingHint hint)
        {
            ((Graphics)graphics).TextRenderingHint = hint;
        }

        /// <summary>
        /// Returns the control's current Font, which may come from its parent when not set on the
        /// control.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlFont(object control)
        {
            return ((Control)control).Font;
        }

        /// <summary>
        /// The point (x, y) is the top-left of the drawn text, not its baseline.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawString(object graphics, object text, object font, object brush, float x, float y)
        {
            ((Graphics)graphics).DrawString((string)text, (Font)font, (Brush)brush, x, y);
        }

        /// <summary>
        /// Forwards the name uncast to ResourceManager.a7a0DdfLFJ.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOtherResource(object name)
        {
            return ResourceManager.a7a0DdfLFJ(name);
        }

        /// <summary>
        /// NotifyIcon.Text throws ArgumentOutOfRangeException when the text exceeds the limit
        /// WinForms enforces for tray tooltips.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetNotifyIconText(object notifyIcon, object text)
        {
            ((NotifyIcon)notifyIcon).Text = (string)text;
        }

        /// <summary>
        /// The icon must be an Icon; a Bitmap fails the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetNotifyIconIcon(object notifyIcon, object icon)
        {
            ((NotifyIcon)notifyIcon).Icon = (Icon)icon;
        }

        /// <summary>
        /// NotifyIcon.ShowBalloonTip throws when the text is null or empty or the timeout is
        /// negative.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowBalloonTip(object notifyIcon, int timeout, object title, object text, ToolTipIcon icon)
        {
            ((NotifyIcon)notifyIcon).ShowBalloonTip(timeout, (string)title, (string)text, icon);
        }

        /// <summary>
        /// Returns ResourceManager.DEy0zqUml9 unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDefaultResource()
        {
            return ResourceManager.DEy0zqUml9();
        }

        /// <summary>
        /// Setting a font on one ToolStripItem changes only that item, not the rest of its menu.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMenuItemFont(object item, object font)
        {
            ((ToolStripItem)item).Font = (Font)font;
        }

        /// <summary>
        /// A hidden item takes no space in its menu.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMenuItemVisible(object item, bool visible)
        {
            ((ToolStripItem)item).Visible = visible;
        }

        /// <summary>
        /// Reads ProtectionManagerClient.IsActive at call time; the value is not cached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsProtectionActive()
        {
            return Reason.rsEngine.ProtectionManagerClient.IsActive;
        }

        /// <summary>
        /// C# concatenation treats null strings as empty, so ("a", null, "b", "c") gives "abc";
        /// non-string arguments fail the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatFour(object first, object second, object third, object fourth)
        {
            return (string)first + (string)second + (string)third + (string)fourth;
        }

        /// <summary>
        /// Returns Program.Epj7qfwOyj unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SubscriptionManager.SubscriptionStatuses GetSubscriptionStatus()
        {
            return Program.Epj7qfwOyj();
        }

        /// <summary>
        /// Returns true when the callback was queued; it then runs on a pool thread, so any control
        /// access from it must go through InvokeDelegate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool QueueWorkItem(object callback)
        {
            return ThreadPool.QueueUserWorkItem((WaitCallback)callback);
        }

        /// <summary>
        /// Forwards the feature and value unchanged to Program.OK8jZSVd5J.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallProgramFeature(frmMain.Features feature, object value)
        {
            Program.OK8jZSVd5J(feature, value);
        }

        /// <summary>
        /// Because the wrapper is not inlined, the executing assembly is the one that contains this
        /// class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExecutingAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// GetName returns a new AssemblyName describing the assembly, including its version.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAssemblyName(object assembly)
        {
            return ((Assembly)assembly).GetName();
        }

        /// <summary>
        /// The result is a System.Version boxed as object, which callers cast back to read Major,
        /// Minor, Build and Revision.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAssemblyVersion(object assemblyName)
        {
            return ((AssemblyName)assemblyName).Version;
        }

        /// <summary>
        /// Same null handling as ConcatFour: ("x", null, "y") gives "xy".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatThree(object first, object second, object third)
        {
            return (string)first + (string)second + (string)third;
        }

        /// <summary>
        /// AppendLine adds the text and the environment's newline, then returns the same builder so
        /// calls can be chained.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendLine(object builder, object text)
        {
            return ((StringBuilder)builder).AppendLine((string)text);
        }

        /// <summary>
        /// DateTime.Now is local time, with Kind set to Local.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Returns Manager.CurrentVersion unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEngineVersion()
        {
            return Manager.CurrentVersion;
        }

        /// <summary>
        /// Forwards the numeric id to ResourceManager.E8D0e3ZjKW.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceById(int id)
        {
            return ResourceManager.E8D0e3ZjKW(id);
        }

        /// <summary>
        /// Returns Program.aOB71htFdr unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProgramValue()
        {
            return Program.aOB71htFdr();
        }

        /// <summary>
        /// Forwards the url and both flags unchanged to ProcessesUtils.executeProcessWebBrowser.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void OpenInWebBrowser(object url, bool firstFlag, bool secondFlag)
        {
            ProcessesUtils.executeProcessWebBrowser((string)url, firstFlag, secondFlag);
        }

        /// <summary>
        /// Turns a handle from a typeof or ldtoken expression back into its Type object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type TypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// Marshal.SizeOf gives the unmanaged layout size, which can differ from the managed size;
        /// it throws for generic types.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int SizeOfType(Type type)
        {
            return Marshal.SizeOf(type);
        }

        /// <summary>
        /// Copies unmanaged memory at the pointer into a new boxed instance; the memory must hold
        /// at least SizeOfType(type) bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object PtrToStructure(IntPtr pointer, Type type)
        {
            return Marshal.PtrToStructure(pointer, type);
        }

        /// <summary>
        /// Forwards the string to StringCrypt.ds and returns its result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DecryptString(object text)
        {
            return StringCrypt.ds((string)text);
        }

        /// <summary>
        /// ToLower uses the current culture, so results can vary by locale; a null text throws
        /// NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToLowerText(object text)
        {
            return ((string)text).ToLower();
        }

        /// <summary>
        /// String == compares by ordinal value, so two nulls are equal, while null and "" are not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TextEquals(object first, object second)
        {
            return (string)first == (string)second;
        }

        /// <summary>
        /// Reports whether the icon is shown in the notification area.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsNotifyIconVisible(object notifyIcon)
        {
            return ((NotifyIcon)notifyIcon).Visible;
        }

        /// <summary>
        /// Returns Manager.shouldShowNotifications unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ShouldShowNotifications()
        {
            return Manager.shouldShowNotifications();
        }

        /// <summary>
        /// StartsWith(string) compares using the current culture; an empty prefix always matches
        /// and a null prefix throws ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TextStartsWith(object text, object prefix)
        {
            return ((string)text).StartsWith((string)prefix);
        }

        /// <summary>
        /// An empty oldValue throws ArgumentException; a null newValue deletes each match, so
        /// ("a-b", "-", null) gives "ab".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TextReplace(object text, object oldValue, object newValue)
        {
            return ((string)text).Replace((string)oldValue, (string)newValue);
        }

        /// <summary>
        /// Forwards the feature, value and flag unchanged to Program.UmFj1PE1Og.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallProgramFeatureWithFlag(frmMain.Features feature, object value, bool flag)
        {
            Program.UmFj1PE1Og(feature, value, flag);
        }

        /// <summary>
        /// Forwards the name as a string to Settings.getSettingInt64.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetSettingInt64(object name)
        {
            return Settings.getSettingInt64((string)name);
        }

        /// <summary>
        /// Both arguments are cast to string before reaching LogManager.logDebugEvent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogDebugEvent(object source, object message)
        {
            LogManager.logDebugEvent((string)source, (string)message);
        }

        /// <summary>
        /// Passes the flag to Program.r4rjWVpdB1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallProgramWithFlag(bool flag)
        {
            Program.r4rjWVpdB1(flag);
        }

        /// <summary>
        /// Returns the DialogResult of the button the user pressed; the default button decides
        /// which one Enter chooses.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessageBoxWithOptions(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show((IWin32Window)owner, (string)text, (string)caption, buttons, icon, defaultButton);
        }

        /// <summary>
        /// The two object arguments reach MessageManager.p920Ld15Vx uncast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallMessageManager(bool flag, object first, object second)
        {
            MessageManager.p920Ld15Vx(flag, first, second);
        }

        /// <summary>
        /// The event log must be an EventLogManager.EventLog, or the cast fails before sendEventLog
        /// runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SendEventLog(object eventLog, bool flag)
        {
            EventLogManager.sendEventLog((EventLogManager.EventLog)eventLog, flag);
        }

        /// <summary>
        /// Passes the alert type and value unchanged to AlertManager.HqThFKKLuj.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaiseAlert(AlertManager.AlertTypes alertType, object value)
        {
            AlertManager.HqThFKKLuj(alertType, value);
        }

        /// <summary>
        /// Passes all seven arguments in the same order to BrowserManager.OaN9JehO58 and returns
        /// the provider it chooses; its result can then go to ApplyResetBrowserProvider.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BrowserManager.ResetBrowserProviders GetResetBrowserProvider(
            object first,
            WebBrowserUtils.WebBrowsers browser,
            object second,
            object third,
            bool firstFlag,
            object fourth,
            bool secondFlag)
        {
            return BrowserManager.OaN9JehO58(first, browser, second, third, firstFlag, fourth, secondFlag);
        }

        /// <summary>
        /// Shows an OK-only box with no icon and returns the button result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessageBox(object owner, object text, object caption)
        {
            return MessageBox.Show((IWin32Window)owner, (string)text, (string)caption);
        }

        /// <summary>
        /// Forwards the provider and browser to BrowserManager.Sxy9HIaqtN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyResetBrowserProvider(BrowserManager.ResetBrowserProviders provider, WebBrowserUtils.WebBrowsers browser)
        {
            BrowserManager.Sxy9HIaqtN(provider, browser);
        }

        /// <summary>
        /// Calls UncheckyManager.eTWVpTsJg1 with no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallUnchecky()
        {
            UncheckyManager.eTWVpTsJg1();
        }

        /// <summary>
        /// Passes the flag to UncheckyManager.xThViyFXRC.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallUncheckyWithFlag(bool flag)
        {
            UncheckyManager.xThViyFXRC(flag);
        }

        /// <summary>
        /// Null parts count as empty, so ("a", null) gives "a".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatTwo(object first, object second)
        {
            return (string)first + (string)second;
        }

        /// <summary>
        /// Returns WebBrowserUtils.getDefaultWebBrowser unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static WebBrowserUtils.WebBrowsers GetDefaultWebBrowser()
        {
            return WebBrowserUtils.getDefaultWebBrowser();
        }

        /// <summary>
        /// Returns WebBrowserUtils.getPrimaryWebBrowser unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static WebBrowserUtils.WebBrowsers GetPrimaryWebBrowser()
        {
            return WebBrowserUtils.getPrimaryWebBrowser();
        }

        /// <summary>
        /// The cast accepts only List&lt;string&gt;; other list or array types throw
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetListCount(object list)
        {
            return ((List<string>)list).Count;
        }

        /// <summary>
        /// Forwards the value uncast to BrowserManager.MsZ9WeKQbT.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CheckBrowserManager(object value)
        {
            return BrowserManager.MsZ9WeKQbT(value);
        }

        /// <summary>
        /// Layout stays suspended until ResumeLayout is called on the same control; nested suspends
        /// need as many resumes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }
    }
}
