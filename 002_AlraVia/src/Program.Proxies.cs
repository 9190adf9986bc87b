/*
 * Collects small static wrappers on the partial Program class, each forwarding a single call to
 * another Program member, a manager class, a form, or a framework API and returning that result
 * unchanged. Most parameters are typed object and are cast to the real type inside the wrapper, so
 * callers holding untyped values reach typed members, and a wrong type raises InvalidCastException
 * at the cast rather than at the call site. Every wrapper carries NoInlining, so the JIT keeps it
 * as a separate stack frame instead of folding it into its callers. The wrappers keep no state of
 * their own; any ordering rules belong to the members they call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.ComponentModel;

using Reason;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

using ByteFence.BaseControls;
using AlraVia.Managers;
using System.Runtime.CompilerServices;

namespace AlraVia
{
    /// <summary>
    /// Main Program class.
    /// </summary>
    internal static partial class Program
    {
        #region ++++++++++++++++++++++++++++++ Methods ++++++++++++++++++++++++++++++

        /// <summary>
        /// Returns the bool from Jlf7HQbV2V as is; no argument is passed or converted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool QueryFlagA() { return Jlf7HQbV2V(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool QueryFlagB() { return xOp7ByK7tB(); }

        /// <summary>
        /// Reads a bool from AlertManager.q2Oh8OQ5U2 with no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool QueryAlertFlag() { return AlertManager.q2Oh8OQ5U2(); }

        /// <summary>
        /// The detection is cast to string before the call, so a non-string value throws
        /// InvalidCastException here while null passes through as a null string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveFromScanDetectionNotifications(object detection) { ProtectionManager.removeFromScanDetectionNotifications((string)detection); }

        /// <summary>
        /// item and flag reach Wy8jeZ2uBh untouched; item stays typed object, so no cast happens in
        /// this wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool QueryObjectFlagA(object item, bool flag) { return Wy8jeZ2uBh(item, flag); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool QueryObjectFlagB(object item, bool flag) { return wDhj2FN38W(item, flag); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HandleObject(object item) { BRLjjdYn5n(item); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool LoadSignatures() { return SignatureManager.loadSignatures(); }

        /// <summary>
        /// Casting to List&lt;int&gt; means a List&lt;long&gt; or any other element type throws
        /// InvalidCastException, and a null list throws NullReferenceException on Count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetIntListCount(object list) { return ((List<int>)list).Count; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ResumeProcess(int processId) { return ProcessesUtils.resumeProcess(processId); }

        /// <summary>
        /// Same shape as ResumeProcess but routed to resumeProcessZw; callers pick between the two
        /// paths by which wrapper they call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ResumeProcessZw(int processId) { return ProcessesUtils.resumeProcessZw(processId); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void NotifyRtpSupplement(int value) { RTPSupplementManager.ECUVaQ4vYP(value); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HandleAlert(object alert) { AlertManager.mvRh248VEM(alert); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddIgnoreDetection(object detection) { ProtectionManagerClient.addIgnoreDetection((string)detection); }

        /// <summary>
        /// The path is cast to string, then the fileSHA1 result comes back typed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileSha1(object path) { return FileSystemUtils.fileSHA1((string)path); }

        /// <summary>
        /// If CurrentVersion is a value type it is boxed anew on each call, so two results compare
        /// unequal by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentVersion() { return CurrentVersion; }

        /// <summary>
        /// The cast targets EventLogManager.EventLog, so the caller must pass that type or a
        /// subclass, else InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SendEventLog(object eventLog, bool flag) { EventLogManager.sendEventLog((EventLogManager.EventLog)eventLog, flag); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSettingInt32(object name) { return Reason.rsEngine.Settings.getSettingInt32((string)name); }

        /// <summary>
        /// Math.Max returns the larger input, e.g. MaxOf(3, 7) gives 7, and equal inputs return
        /// that shared value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int MaxOf(int first, int second) { return Math.Max(first, second); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool QueryFlagC() { return dxN7b6y34D(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunWithFlags(bool first, bool second) { FkSjJKf0Bd(first, second); }

        /// <summary>
        /// The status returned here has the same type that ApplySubscriptionStatus takes, so a read
        /// value can be passed on directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SubscriptionManager.SubscriptionStatuses GetSubscriptionStatus() { return Epj7qfwOyj(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplySubscriptionStatus(SubscriptionManager.SubscriptionStatuses status) { a4D7iDmB74(status); }

        /// <summary>
        /// The handler is invoked with no arguments; a null handler throws NullReferenceException,
        /// so callers must confirm there are subscribers first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeStatusUpdated(object handler) { ((StatusUpdatedEventHandler)handler).Invoke(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeSubscriptionUpdate(object handler) { ((SubscriptionUpdateEventHandler)handler).Invoke(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunActionA() { S3XjHZdDsn(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunWithFlagAndValue(bool flag, int value) { eqdjauCwx7(flag, value); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSettingString(object name) { return Reason.rsEngine.Settings.getSettingString((string)name); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTrialDays() { return SubscriptionManager.getTrialDays(); }
        /// <summary>
        /// string.Replace swaps every occurrence: ("a-b-c", "-", "+") gives "a+b+c". An empty
        /// oldValue throws ArgumentException, a null one ArgumentNullException, and a null newValue
        /// removes the matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReplaceText(object text, object oldValue, object newValue) { return ((string)text).Replace((string)oldValue, (string)newValue); }
        /// <summary>
        /// All eight arguments reach p7bj4cZtTp in the same order; owner, text and caption stay
        /// typed object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowMessageEx(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool flag, int value) { p7bj4cZtTp(owner, text, caption, buttons, defaultButton, icon, flag, value); }
        /// <summary>
        /// DateTime.Now is local time, so two readings across a daylight-saving change can differ
        /// by more than the real elapsed time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetNow() { return DateTime.Now; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunActionB() { UsEjE4XB9j(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTrialEnd() { SubscriptionManager.setTrialEnd(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyDate(DateTime date) { iiL7emkOM8(date); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool QueryAutomationFlag(object item) { return AutomationManager.DNBhk85msW(item); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HandleAutomation(object item) { AutomationManager.jlfhRVjayc(item); }
        /// <summary>
        /// Returns the bool from ProtectionManagerClient.stop; StartProtectionClient is the
        /// matching start call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StopProtectionClient() { return ProtectionManagerClient.stop(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunActionC() { VYCjvYxMxM(); }
        /// <summary>
        /// Casting both sides to string makes == compare contents, not references: two separate "x"
        /// strings give true, two nulls give true, and null against any string gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object first, object second) { return (string)first == (string)second; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StartProtectionClient(bool flag) { return ProtectionManagerClient.start(flag); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAutomationValue() { return AutomationManager.RdV9YkFNuB(); }
        /// <summary>
        /// The two object and three int arguments reach AutomationManager.elihyyBBLL in the order
        /// given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ConfigureAutomation(object first, object second, int value1, int value2, int value3) { AutomationManager.elihyyBBLL(first, second, value1, value2, value3); }
        /// <summary>
        /// Control.Invoke runs the delegate on the thread that owns the control's window handle and
        /// blocks until it finishes, returning its result, or null for a void delegate; if neither
        /// the control nor a parent has a handle yet it throws InvalidOperationException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeOnControl(object control, object method) { return ((Control)control).Invoke((Delegate)method); }
        /// <summary>
        /// The form must be a frmMain; title and text are cast to string before yXur9BX08x receives
        /// them with the timeout and icon.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowMainBalloon(object form, int timeout, object title, object text, ToolTipIcon icon) { ((frmMain)form).yXur9BX08x(timeout, (string)title, (string)text, icon); }
        /// <summary>
        /// This and the following ProcessStartInfo setters each change one property on the same
        /// object, so a caller builds the start info step by step and hands it to StartProcess
        /// last; changes made after Process.Start don't affect the started process.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUseShellExecute(object startInfo, bool value) { ((ProcessStartInfo)startInfo).UseShellExecute = value; }
        /// <summary>
        /// Environment.CurrentDirectory is process-wide and any thread can change it, so it need
        /// not match the folder of the path GetExecutablePath returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentDirectory() { return Environment.CurrentDirectory; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWorkingDirectory(object startInfo, object value) { ((ProcessStartInfo)startInfo).WorkingDirectory = (string)value; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExecutablePath() { return Application.ExecutablePath; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFileName(object startInfo, object value) { ((ProcessStartInfo)startInfo).FileName = (string)value; }
        /// <summary>
        /// Verb only takes effect when UseShellExecute is true; with UseShellExecute false the verb
        /// is ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVerb(object startInfo, object value) { ((ProcessStartInfo)startInfo).Verb = (string)value; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetArguments(object startInfo, object value) { ((ProcessStartInfo)startInfo).Arguments = (string)value; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetArguments(object startInfo) { return ((ProcessStartInfo)startInfo).Arguments; }
        /// <summary>
        /// Process.Start can return null when no new process is started, for example when the shell
        /// hands the request to one already running, so callers must check the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StartProcess(object startInfo) { return Process.Start((ProcessStartInfo)startInfo); }
        /// <summary>
        /// The icon comes before defaultButton here, matching MessageBox.Show, whereas
        /// ShowMessageEx and ShowCustomMessage take defaultButton before icon.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessageBox(object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) { return MessageBox.Show((string)text, (string)caption, buttons, icon, defaultButton); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunWithFlag(bool flag) { r4rjWVpdB1(flag); }
        /// <summary>
        /// Environment.Exit ends the process with the given code and never returns, so code after
        /// this call does not run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ExitEnvironment(int exitCode) { Environment.Exit(exitCode); }
        /// <summary>
        /// Reading IsActive first lets a caller skip StopCommunicationClient when the client isn't
        /// running.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsCommunicationClientActive() { return EngineServiceManager.CommunicationClientManager.IsActive; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StopCommunicationClient(bool flag) { EngineServiceManager.CommunicationClientManager.stop(flag); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RefreshMainForm(object form) { ((frmMain)form).qYcr0GFgAu(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunActionD() { YCtjLbrgL5(); }
        /// <summary>
        /// Unlike ShowMessageEx it takes no int argument and hands back the DialogResult from
        /// dlvjgpGrLD.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowCustomMessage(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool flag) { return dlvjgpGrLD(owner, text, caption, buttons, defaultButton, icon, flag); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool QueryBaseFormFlag(object form) { return ((frmBase)form).pu6ht5kb7(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void UpdateBaseForm(object form) { ((frmBase)form).UE6VOnUtq(); }
        /// <summary>
        /// text and caption are cast to string here, while ShowCustomMessage passes them on as
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMainFormMessage(object form, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool flag) { return ((frmMain)form).sdHPkHi1YF((string)text, (string)caption, buttons, defaultButton, icon, flag); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStartPosition(object form, FormStartPosition position) { ((Form)form).StartPosition = position; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTopMost(object form, bool value) { ((Form)form).TopMost = value; }
        /// <summary>
        /// ShowDialog blocks until the form closes; a modal form is hidden, not disposed, on close,
        /// so DisposeObject or DisposeComponent is still needed afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowFormDialog(object form) { return ((Form)form).ShowDialog(); }
        /// <summary>
        /// Any IDisposable is accepted here, while DisposeComponent requires a Component.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object disposable) { ((IDisposable)disposable).Dispose(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowFormDialogWithOwner(object form, object owner) { return ((Form)form).ShowDialog((IWin32Window)owner); }
        /// <summary>
        /// Application.OpenForms is a FormCollection, which derives from ReadOnlyCollectionBase, so
        /// it fits GetCollectionEnumerator; callers then call MoveEnumeratorNext until false and
        /// read GetEnumeratorCurrent after each true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOpenForms() { return Application.OpenForms; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCollectionEnumerator(object collection) { return ((System.Collections.ReadOnlyCollectionBase)collection).GetEnumerator(); }
        /// <summary>
        /// Current is only valid after MoveNext returned true; reading it earlier or after the end
        /// throws InvalidOperationException, and opening or closing a form mid-loop invalidates the
        /// enumerator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEnumeratorCurrent(object enumerator) { return ((System.Collections.IEnumerator)enumerator).Current; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveEnumeratorNext(object enumerator) { return ((System.Collections.IEnumerator)enumerator).MoveNext(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsControlVisible(object control) { return ((Control)control).Visible; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FormWindowState GetWindowState(object form) { return ((Form)form).WindowState; }
        /// <summary>
        /// Paired with GetWindowState, a caller can detect Minimized and set Normal to restore the
        /// window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWindowState(object form, FormWindowState state) { ((Form)form).WindowState = state; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMainFormChild(object form, object child, bool flag) { return ((frmMain)form).n15Pb9lBk3((Form)child, flag); }
        /// <summary>
        /// The comparison decides case handling: "Hello" against "he" is true under
        /// OrdinalIgnoreCase but false under Ordinal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringStartsWith(object text, object value, StringComparison comparison) { return ((string)text).StartsWith((string)value, comparison); }
        /// <summary>
        /// Contains is ordinal and case-sensitive: "Hello" contains "ell" but not "ELL"; a null
        /// value throws ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringContains(object text, object value) { return ((string)text).Contains((string)value); }
        /// <summary>
        /// Takes length characters from startIndex: ("abcdef", 2, 3) gives "cde"; if startIndex
        /// plus length exceeds the text length it throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StringSubstring(object text, int startIndex, int length) { return ((string)text).Substring(startIndex, length); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IntPtr FindWindowHandle(object className, object windowName) { return NativeMethods.FindWindow((string)className, (string)windowName); }
        /// <summary>
        /// Plain != on two IntPtr values, the comparison used to test a handle such as the one
        /// FindWindowHandle returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HandlesDiffer(IntPtr first, IntPtr second) { return first != second; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ApplyStringCrypt(object text) { return StringCrypt.es((string)text); }
        /// <summary>
        /// The Marshal wrappers form a sequence: size the structure, allocate that many unmanaged
        /// bytes, copy the structure in, then free them; the block is not garbage collected, so
        /// each AllocateGlobal needs a matching FreeGlobal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMarshalSize(object structure) { return System.Runtime.InteropServices.Marshal.SizeOf(structure); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IntPtr AllocateGlobal(int size) { return System.Runtime.InteropServices.Marshal.AllocHGlobal(size); }
        /// <summary>
        /// deleteOld true first frees substructures of a structure already in the block; freshly
        /// allocated memory holds undefined bytes, so pass false for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StructureToPointer(object structure, IntPtr pointer, bool deleteOld) { System.Runtime.InteropServices.Marshal.StructureToPtr(structure, pointer, deleteOld); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FreeGlobal(IntPtr pointer) { System.Runtime.InteropServices.Marshal.FreeHGlobal(pointer); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentThread() { return System.Threading.Thread.CurrentThread; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetManagedThreadId(object thread) { return ((Thread)thread).ManagedThreadId; }
        /// <summary>
        /// ExceptionObject is typed object, not Exception, because a value that isn't an Exception
        /// can also be thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUnhandledExceptionObject(object args) { return ((UnhandledExceptionEventArgs)args).ExceptionObject; }
        /// <summary>
        /// These are the arguments of Application.ThreadException, whose Exception property is
        /// already typed Exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetThreadException(object args) { return ((ThreadExceptionEventArgs)args).Exception; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExecutingAssembly() { return System.Reflection.Assembly.GetExecutingAssembly(); }
        /// <summary>
        /// Location is the loaded file's full path, or an empty string for an assembly loaded from
        /// a byte array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAssemblyLocation(object assembly) { return ((Assembly)assembly).Location; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentProcess() { return Process.GetCurrentProcess(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetProcessId(object process) { return ((Process)process).Id; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool QueryFlagD() { return ckbjMa8rgf(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool QueryObjectFlagC(object item) { return XOej37qFeG(item); }
        /// <summary>
        /// A background thread does not keep the process running once every foreground thread has
        /// ended.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetThreadBackground(object thread, bool value) { ((Thread)thread).IsBackground = value; }
        /// <summary>
        /// Start throws ThreadStateException if this thread was already started.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartThread(object thread) { ((Thread)thread).Start(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HideControl(object control) { ((Control)control).Hide(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseForm(object form) { ((Form)form).Close(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeComponent(object component) { ((Component)component).Dispose(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void NotifyMainForm(object form) { ((frmMain)form).g7UrVEThIp(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFolderPath(Environment.SpecialFolder folder) { return Environment.GetFolderPath(folder); }
        /// <summary>
        /// Path.Combine lets a rooted second path win: ("C:\\a", "C:\\b") gives "C:\\b", not a
        /// joined path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombinePath(object first, object second) { return Path.Combine((string)first, (string)second); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object path) { return Directory.Exists((string)path); }
        /// <summary>
        /// CreateDirectory also creates missing parent folders and succeeds without error when the
        /// folder already exists, returning its DirectoryInfo either way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDirectory(object path) { return Directory.CreateDirectory((string)path); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetShortcutDescription(object shortcut, object value) { ((ShellUtils.Shortcut)shortcut).Description = (string)value; }
        /// <summary>
        /// GetDirectoryName of "C:\\a\\b.exe" gives "C:\\a", and of a root such as "C:\\" gives
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDirectoryName(object path) { return Path.GetDirectoryName((string)path); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetShortcutWorkingDirectory(object shortcut, object value) { ((ShellUtils.Shortcut)shortcut).WorkingDirectory = (string)value; }
        #endregion ------------------------------ Methods ------------------------------
    }
}
