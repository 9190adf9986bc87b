/*
 * Holds the static state and helpers that the rest of the program reads for its startup modes and
 * for command-line handling. Cached int fields back the OOBE quiet flag and the bundle flag: a
 * value of -1 makes the getter read the registry, and after that the stored 0 or 1 is reused. The
 * quiet-mode flag is recomputed from configuration and the registry on every get. The argument
 * helpers scan a string array by case-insensitive prefix. Other helpers send a string to another
 * window through WM_COPYDATA, detect other processes running the same executable, close the
 * loading form on its owner thread, and end OOBE mode. Most helpers catch failures and log them
 * through LogManager rather than throwing.
 */
using AlraVia.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using AlraVia.Utilities;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;
using AlraVia.Managers;

namespace AlraVia
{
    static partial class Program
    {
        #region Properties

        /// <summary>
        /// The answer is only meaningful once MainThreadId has been recorded on the thread that is
        /// treated as the main one.
        /// </summary>
        internal static bool IsMainThread
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                return Thread.CurrentThread.ManagedThreadId == MainThreadId;
            }
        }

        internal static bool OOBEModeQuite
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    // The registry is read only while the cache holds -1. After that, the field
                    // answers until something such as EndOOBEMode overwrites it.
                    if (_OOBEModeQuite == -1)
                    {
                        // Quiet only when the flag string equals strTrue and the stored time is at
                        // most one character long. Once EndOOBEMode has stored the current ticks
                        // there, a fresh read would normally find a long digit string and cache 0.
                        if (RegistryUtils.GetRegValue(AlraVia.Common.Constants.strOOBEQuietMode) == Constants.strTrue
                            && RegistryUtils.GetRegValue(AlraVia.Common.Constants.strOOBEQuietModeTime).Length <= 1)
                        {
                            _OOBEModeQuite = 1;
                        }
                        else
                        {
                            _OOBEModeQuite = 0;
                        }
                    }

                    return (_OOBEModeQuite == 1);
                }
                catch (Exception ex)
                {
                    // An exception leaves the cache at -1, so the next get tries the registry read
                    // again.
                    LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "OOBEModeQuite", "", ex);
                    return false;
                }
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set
            {
                RegistryUtils.SetRegValue(AlraVia.Common.Constants.strOOBEQuietMode, value ? Common.Constants.strTrue : Common.Constants.strFalse);
            }
        }

        internal static bool QuiteMode
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                bool retVal = false;

                // The lock serializes this getter with the setter. The value is rebuilt from
                // configuration and the registry on each call, so the result reflects those
                // sources rather than whatever the setter last stored.
                lock (_QuiteModeLock)
                {
                    // When EnableQuiteMode is off, the result is false whatever the registry
                    // holds.
                    if (ConfigurationManager.EnableQuiteMode)
                    {
                        if (RegistryUtils.GetRegValue(Constants.strQuietMode) == Constants.strTrue)
                        {
                            _QuiteMode = 1;
                        }
                        else
                        {
                            _QuiteMode = 0;
                        }
                    }
                    else
                    {
                        _QuiteMode = 0;
                    }

                    retVal = (_QuiteMode == 1);
                }
                return retVal;
            }

            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set
            {
                lock (_QuiteModeLock)
                {
                    _QuiteMode = value ? 1 : 0;
                }
            }
        }

        internal static DateTime QuiteModeChecked
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                lock (_QuiteModeLock)
                {
                    // MinValue is treated as never set and is replaced by a fixed parsed date, so
                    // callers measuring elapsed time from it get a long interval. DateTime.Parse
                    // uses the current culture.
                    if (_QuiteModeChecked == DateTime.MinValue)
                    {
                        _QuiteModeChecked = DateTime.Parse("1/1/2000");
                    }

                    return _QuiteModeChecked;
                }
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set
            {
                lock (_QuiteModeLock)
                {
                    // The value is written to the registry before the field is updated. If the
                    // registry write throws, the field keeps its old value.
                    RegistryUtils.SetRegValue("QuiteModeTime", value.ToString());
                    _QuiteModeChecked = value;
                }
            }
        }

        internal static string CurrentVersion
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    // Only an empty string triggers the lookup. If FileVersion comes back null,
                    // null is stored and is returned on later calls without another lookup.
                    if (_CurrentVersion == string.Empty)
                    {
                        // The version is read from the file version resource of the running
                        // assembly's file on disk.
                        _CurrentVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
                    }
                }
                catch (Exception ex)
                {
                    LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "CurrentVersion", "", ex);
                    // Resetting to an empty string after a failure makes the next get attempt the
                    // lookup again.
                    _CurrentVersion = "";
                }

                return _CurrentVersion;
            }
        }

        internal static bool IsICB
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                lock (_IsICBLock)
                {
                    try
                    {
                        // Unlike the OOBE getter, this runs under _IsICBLock. An exception also
                        // caches 0, so a failed read is not retried.
                        if (_IsICB == -1)
                        {
                            // Any one test is enough. For example, a DeviceId of "ABCD" has length
                            // 4, which is more than 3, so the result is 1 even when BundleId and
                            // AffiliateCode do not match.
                            if (RegistryUtils.GetRegValue("BundleId") == "20068" ||
                                RegistryUtils.GetRegValue("DeviceId").Length > 3 || RegistryUtils.GetRegValue("AffiliateCode").Length > 3)
                            {
                                _IsICB = 1;
                            }
                            else
                            {
                                _IsICB = 0;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "IsICB", "", ex);
                        _IsICB = 0;
                    }

                    return (_IsICB == 1 ? true : false);
                }
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set
            {
                lock (_IsICBLock)
                {
                    _IsICB = value ? 1 : 0;
                }
            }
        }

        #endregion

        #region Functions -
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static bool ArgumentExists(string argument, string[] args)
        {
            bool retVal = false;
            // A null array and an empty array both give false.
            if (args == null) return false;
            try
            {
                if (args.Length > 0)
                {
                    foreach (var strArg in args)
                    {
                        // This is a case-insensitive prefix match, so "/sil" also matches
                        // "/SILENT". A null argument throws here and is logged; the result is
                        // then false.
                        if (strArg.StartsWith(argument, StringComparison.OrdinalIgnoreCase))
                        {
                            retVal = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "ArgumentExists", "Argument: " + argument, ex);
            }
            return retVal;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static string GetArgumentValue(string argument, string[] args)
        {
            string retVal = "";
            if (args == null) return retVal;
            try
            {
                if (args.Length > 0)
                {
                    foreach (var strArg in args)
                    {
                        // Asking for "/start" always gives an empty string, because that argument
                        // is excluded from value extraction. A null argument or a null entry
                        // throws, is logged, and also gives an empty string.
                        if (strArg.StartsWith(argument, StringComparison.OrdinalIgnoreCase) &&
                            argument != "/start")
                        {
                            // Returns the text after the prefix: for argument = "/mode:" and the entry
                            // "/MODE:scan" that is 9 - 6 = 3 characters, "scan". If nothing
                            // matches, the result is an empty string.
                            retVal = strArg.Substring(argument.Length, strArg.Length - argument.Length);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "GetArgumentValue", "Argument: " + argument, ex);
            }
            return retVal;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static bool SendMessageToWindow(object message)
        {
            bool retVal = true;
            try
            {
                // The window is looked up by its title alone, with no class name. That same string
                // is used as the shortcut description in EndOOBEMode.
                IntPtr ownerHandle = NativeMethods.FindWindow(null, "{800B0502-B1D7-41e6-AE49-A53420A18796}");

                // The result is false only when no window is found. Failures during the send are
                // logged, but the method still returns true.
                if (ownerHandle != IntPtr.Zero)
                {
                    NativeMethods.GenericCopyStruct genericStruct = new NativeMethods.GenericCopyStruct();
                    // Convert.ToString turns a null message into an empty string, so the struct
                    // always holds a string.
                    genericStruct.Message = Convert.ToString(message);

                    // The unmanaged buffer is sized to the marshaled struct. The finally block
                    // frees it once SendMessageTimeout has returned, so the receiver reads valid
                    // memory during the call.
                    Int32 oDataSize = Marshal.SizeOf(genericStruct);
                    IntPtr oPtr = Marshal.AllocHGlobal(oDataSize);

                    try
                    {
                        Marshal.StructureToPtr(genericStruct, oPtr, true);

                        NativeMethods.COPYDATASTRUCT oProgramInfoDataStruct = new NativeMethods.COPYDATASTRUCT();
                        oProgramInfoDataStruct.cbData = oDataSize;
                        oProgramInfoDataStruct.lpData = oPtr;

                        int lresult;
                        // SMTO_BLOCK with 5000 ms means the calling thread can wait up to five
                        // seconds. The reply and the call's own result are ignored.
                        NativeMethods.SendMessageTimeout(ownerHandle, NativeMethods.WM_COPYDATA, IntPtr.Zero, ref oProgramInfoDataStruct, NativeMethods.SendMessageTimeoutFlags.SMTO_BLOCK, 5000, out lresult);
                    }
                    catch (Exception ex)
                    {
                        LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "SendMessageToWindow", "SendMessageTimeout", ex);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(oPtr);
                    }
                }
                else
                {
                    LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "SendMessageToWindow", "FindWindow", new Exception("Program info window handle does not exist yet."));
                    retVal = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "SendMessageToWindow", "", ex);
            }
            return retVal;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // The cast throws if the exception object is not an Exception. The empty catch
                // swallows that, and any logging failure, so the handler itself never throws.
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "CurrentDomain_UnhandledException", "", (Exception)e.ExceptionObject);
            }
            catch { }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            try
            {
                // The empty catch keeps a logging failure from raising another exception inside
                // the thread-exception handler.
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Application_ThreadException", "", e.Exception);
            }
            catch { }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static bool ContextMenuVisible()
        {
            bool flag = false;
            try
            {
                // The list holds the process IDs started from this executable's path. For example,
                // with [412, 980] and a current ID of 980, the loop skips 980, finds 412, and
                // returns true. A list that holds only the current ID has Count 1 and gives false.
                List<int> li = ProcessesUtils.getPIDsFromFilePath(Assembly.GetExecutingAssembly().Location);

                if (li != null && li.Count > 1)
                {
                    var pourgInt = Process.GetCurrentProcess().Id;

                    foreach (var item in li)
                    {
                        if (item == pourgInt)
                        {
                            continue;
                        }

                        flag = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "ContextMenuVisible", "", ex);
            }
            return flag;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void CmdMemRelease()
        {
            try
            {
                // The call is made only when configuration enables EnableQuiteMode. Otherwise the
                // method does nothing.
                if (ConfigurationManager.EnableQuiteMode)
                {
                    setExplorerLock("CmdMemRelease.ID");
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "CmdMemRelease", "", ex);
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void ProductSignup()
        {
            try
            {
                // OpenMainForm runs on a new background thread, so this method returns at once,
                // and that thread does not keep the process alive at exit.
                ThreadStart start = new ThreadStart(OpenMainForm);
                Thread loadingThread = new Thread(start);

                loadingThread.IsBackground = true;
                loadingThread.Start();
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "ProductSignup", "", ex);
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void CloseLoadingForm()
        {
            try
            {
                // With no form, there is nothing to do. A form that is already disposed only has
                // its reference cleared.
                if (ofrmLoading == null)
                {
                    return;
                }

                if (ofrmLoading.IsDisposed)
                {
                    ofrmLoading = null;
                    return;
                }

                if (ofrmLoading.InvokeRequired)
                {
                    // Invoke blocks until CloseLoadingFormOnOwnerThread has run on the form's UI
                    // thread, because the form can only be closed safely from there.
                    ofrmLoading.Invoke(new MethodInvoker(CloseLoadingFormOnOwnerThread));
                }
                else
                {
                    // The form is hidden, closed and disposed, and the field is then cleared, so
                    // later calls stop at the null check.
                    ofrmLoading.Hide();
                    ofrmLoading.Close();
                    ofrmLoading.Dispose();
                    ofrmLoading = null;
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "CloseLoadingForm", "", ex);
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void EndOOBEMode(bool showMainForm, bool createShortcut, object eventMessage)
        {
            try
            {
                // Setting the cache to 0 makes OOBEModeQuite return false at once. The registry
                // gets the false flag plus the current ticks, which a later registry read of that
                // getter also treats as not quiet.
                _OOBEModeQuite = 0;
                RegistryUtils.SetRegValue(AlraVia.Common.Constants.strOOBEQuietMode, Common.Constants.strFalse);
                RegistryUtils.SetRegValue(AlraVia.Common.Constants.strOOBEQuietModeTime, (object)DateTime.Now.Ticks);

                if (showMainForm)
                {
                    // ofrmMain must exist when showMainForm is true. Otherwise the outer catch
                    // logs the failure, and the shortcut, context-menu and event-log steps are
                    // skipped.
                    ofrmMain.ShowForm(true, false);
                    ofrmMain.BringToFront();
                }

                if (createShortcut)
                {
                    try
                    {
                        string strFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu), PRODUCT_NAME);

                        // The shortcut is created only together with a new folder. If the folder
                        // already exists, no shortcut is written, even if the .lnk file is
                        // missing.
                        if (!Directory.Exists(strFolder))
                        {
                            Directory.CreateDirectory(strFolder);

                            ShellUtils.Shortcut shortcut = new ShellUtils.Shortcut(Assembly.GetExecutingAssembly().Location);
                            shortcut.Description = "{800B0502-B1D7-41e6-AE49-A53420A18796}";
                            shortcut.WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                            shortcut.Save(Path.Combine(strFolder, PRODUCT_NAME + ".lnk"));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Shortcut failures are caught here so that the context-menu and event-log
                        // steps still run.
                        LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "EndOOBEMode", "Shortcut", ex);
                    }
                }

                // The File and Folder entries are added on every call, whatever the two flags are.
                AutomationManager.addRightClickContectMenu(AutomationManager.ContentMenuTypes.File);
                AutomationManager.addRightClickContectMenu(AutomationManager.ContentMenuTypes.Folder);

                // eventMessage must be a string or null. Any other type makes the cast throw, and
                // the outer catch logs it, so no event log is sent.
                EventLogManager.sendEventLog(new Reason.rsEngine.EventLogManager.EventLog("OOBE", (string)eventMessage, "", "", 0, 0, 0, 0, 0, 0, 0, Application.ProductVersion), true);
            }
            catch (Exception ex)
            {
                LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "EndOOBEMode", "", ex);
            }
        }
        #endregion
    }
}
