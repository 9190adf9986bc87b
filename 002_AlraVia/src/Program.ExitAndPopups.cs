/*
 * Relaunches the executable with fixed leading arguments before exiting, tears down protection and
 * the grid connection on close, and shows message boxes or arbitrary forms modally. PopInternal
 * and PopForm share an owner rule: when no owner is passed, ofrmMain is used if it is visible or
 * has AllowTransparency set, and that check is read on its UI thread. A frmMain owner is brought
 * to front and handed to PopEx or frmMessageBox.ShowEx. A null owner gets a screen-centered
 * dialog, and any other owner gets a parent-centered one. Each method catches and logs exceptions
 * through LogManager, so callers see DialogResult.Abort, false or nothing instead of a throw.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Text.RegularExpressions;
using Reason.rsEngine;

namespace AlraVia
{
    static partial class Program
    {

        /// <summary>
        /// Starts a new instance of the same executable, through the "runas" verb when elevated is
        /// true, then calls CloseApplication(true) whether or not the start succeeded. Arguments
        /// begin with "removeuac", then "removepeanuts" if requested, then each element of args
        /// quoted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void AlternativeStart(bool elevated, bool removePeanuts, object args)
{
  try
  {
    ProcessStartInfo oProcessStartInfo = new ProcessStartInfo();
    oProcessStartInfo.CreateNoWindow = true;
    oProcessStartInfo.FileName = Application.ExecutablePath;
    oProcessStartInfo.WorkingDirectory = Application.StartupPath;
    if (elevated)
    {
      oProcessStartInfo.Verb = "runas";
    }
    oProcessStartInfo.Arguments = "removeuac" + (removePeanuts ? " removepeanuts" : "");
    try
    {
      // args arrives as object; if it is not a string[] the cast throws, and the empty catch
      // leaves only the fixed arguments in place.
      if (args != null && ((Array)args).Length > 0)
      {
        foreach (string arg in (string[])args)
        {
          // Inner quotes become \" and a trailing run of backslashes is doubled so it cannot
          // escape the closing quote; for example C:\dir\ becomes "C:\dir\\" and a"b becomes
          // "a\"b".
          oProcessStartInfo.Arguments = oProcessStartInfo.Arguments + " " + "\"" + Regex.Replace((arg ?? "").Replace("\"", "\\\""), @"(\\+)\z", "$1$1") + "\"";
        }
      }
    }
    catch
    {
    }
    try
    {
      // If the start fails, for example because the elevation prompt is declined, a message is
      // shown but control still reaches CloseApplication.
      Process.Start(oProcessStartInfo);
    }
    catch
    {
      MessageBox.Show("Could not start maintnence process, please contact our tech team", PRODUCT_NAME, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
    }
    CloseApplication(true);
  }
  catch (Exception ex)
  {
    LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "AlternativeStart", "Something wrong happened", ex);
  }
}

        /// <summary>
        /// Ends the process at once with exit code 1, with none of the cleanup done by
        /// CloseApplication.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void ApplicationExit()
{
  try
  {
    Environment.Exit(1);
  }
  catch (Exception ex)
  {
    LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Application_ApplicationExit", "Exit", ex);
  }
}

        /// <summary>
        /// Runs three shutdown steps, each in its own try so one failing step does not stop the
        /// rest, then exits with code 1. forceExit only matters if something outside those inner
        /// tries throws; Application.Exit is then tried as a fallback.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void CloseApplication(bool forceExit)
{
  try
  {
    try
    {
      if (ProtectionManager.CompanyAllowsMe)
      {
        ProtectionManager.UnProtectMe(false);
      }
    }
    catch (Exception ex)
    {
      LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "CloseApplication", "UnProtect", ex);
    }
    try
    {
      // The service is stopped only when running as a client that is also self-protected.
      if (ProtectionManagerClient.RunAsClient && Manager.IsSelfProtected)
      {
        ProtectionManagerClient.ShutDownService();
      }
    }
    catch (Exception ex)
    {
      LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "CloseApplication", "ShutDownService", ex);
    }
    try
    {
      if (ofrmMain != null)
      {
        ofrmMain.DisconnectGrid();
      }
    }
    catch
    {
    }
    Environment.Exit(1);
  }
  catch (Exception ex)
  {
    LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "CloseApplication", "Exit", ex);
    if (forceExit)
    {
      Application.Exit();
    }
  }
}

        /// <summary>
        /// Wrapper that keeps any exception from reaching the caller, who then receives
        /// DialogResult.Abort.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static DialogResult Pop(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool risk, int width = 0)
{
  DialogResult result = DialogResult.Abort;
  try
  {
    result = PopInternal(owner, text, caption, buttons, defaultButton, icon, risk, width);
  }
  catch (Exception ex)
  {
    LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Pop", "Something wrong happened", ex);
  }
  return result;
}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private static DialogResult PopInternal(object ownerWindow, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool risk, int width)
{
  IWin32Window owner = (IWin32Window)ownerWindow;
  DialogResult result = DialogResult.Abort;
  try
  {
    // Invoke is synchronous, so owner is already set when the branches below read it.
    if (owner == null)
    {
      try
      {
        if (ofrmMain != null)
        {
          if (ofrmMain.InvokeRequired)
          {
            ofrmMain.Invoke((MethodInvoker)delegate
            {
              if (ofrmMain.AllowTransparency || ofrmMain.Visible)
              {
                owner = ofrmMain;
              }
            });
          }
          else if (ofrmMain.AllowTransparency || ofrmMain.Visible)
          {
            owner = ofrmMain;
          }
        }
      }
      catch (Exception ex)
      {
        LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Pop", "Pop1", ex);
      }
    }
    // A frmMain owner, whether picked above or passed in, always results in ofrmMain being brought
    // forward and given to PopEx.
    if (owner is frmMain)
    {
      if (ofrmMain.InvokeRequired)
      {
        // BeginInvoke does not wait, so the window may come forward after PopEx has already
        // started.
        ofrmMain.BeginInvoke((MethodInvoker)delegate
        {
          ofrmMain.BringToFront();
        });
      }
      else
      {
        ofrmMain.BringToFront();
      }
      result = PopEx(ofrmMain, text, caption, buttons, defaultButton, icon, risk, width);
    }
    else if (owner == null)
    {
      // text and caption must be strings; otherwise the cast throws and Abort is returned.
      using (frmMessageBox messageBox = new frmMessageBox((string)text, (string)caption, buttons, defaultButton, icon, risk, width))
      {
        messageBox.StartPosition = FormStartPosition.CenterScreen;
        messageBox.TopMost = true;
        result = messageBox.ShowDialog();
      }
    }
    else
    {
      using (frmMessageBox messageBox = new frmMessageBox((string)text, (string)caption, buttons, defaultButton, icon, risk, width))
      {
        messageBox.StartPosition = FormStartPosition.CenterParent;
        messageBox.TopMost = true;
        result = messageBox.ShowDialog(owner);
      }
    }
  }
  catch (Exception ex)
  {
    LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "Pop", "Something wrong happened", ex);
  }
  return result;
}

        /// <summary>
        /// Queues the message on a thread-pool thread and returns at once, so the caller never sees
        /// the DialogResult. A delay of zero or below skips the sleep.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void PopAsync(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, bool risk, int delayMilliseconds)
{
  WaitCallback callBack = (WaitCallback)delegate(object paramState)
  {
    try
    {
      if (delayMilliseconds > 0)
      {
        Thread.Sleep(delayMilliseconds);
      }
      // Calls PopEx directly, bypassing PopInternal's owner selection, so a null owner is passed
      // through unchanged.
      PopEx((IWin32Window)owner, (string)text, (string)caption, buttons, defaultButton, icon, risk);
    }
    catch (Exception ex)
    {
      LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "PopAsync", "Something wrong happened", ex);
    }
  };
  try
  {
    ThreadPool.QueueUserWorkItem(callBack);
  }
  catch (Exception ex)
  {
    LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "PopAsync", "Something wrong happened", ex);
  }
}

        /// <summary>
        /// Returns true as soon as any open form is a frmMessageBox, and false when none is open or
        /// enumeration throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsMessageShow()
{
  bool result = false;
  try
  {
    foreach (Form openForm in Application.OpenForms)
    {
      if (!(openForm is frmMessageBox))
      {
        continue;
      }
      result = true;
      break;
    }
  }
  catch (Exception ex)
  {
    LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "IsMessageShow", "Something wrong happened", ex);
  }
  return result;
}

        /// <summary>
        /// Shows any Form modally using the same owner rule as PopInternal. topMost and center are
        /// applied to the form before showing it, and dimOwner is used only when the main window is
        /// the owner.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static DialogResult PopForm(object form, object ownerWindow, bool topMost, bool center, bool dimOwner)
{
  IWin32Window owner = (IWin32Window)ownerWindow;
  DialogResult result = DialogResult.Abort;
  try
  {
    if (owner == null)
    {
      try
      {
        if (ofrmMain != null)
        {
          if (ofrmMain.InvokeRequired)
          {
            ofrmMain.Invoke((MethodInvoker)delegate
            {
              if (ofrmMain.AllowTransparency || ofrmMain.Visible)
              {
                owner = ofrmMain;
              }
            });
          }
          else if (ofrmMain.AllowTransparency || ofrmMain.Visible)
          {
            owner = ofrmMain;
          }
        }
      }
      catch (Exception ex)
      {
        LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "PopForm", "Pop1", ex);
      }
    }
    if (topMost)
    {
      ((Form)form).TopMost = true;
    }
    if (owner is frmMain)
    {
      try
      {
        if (!ofrmMain.IsDisposed)
        {
          // Reloads the feature currently shown in the main window, with its stored arguments,
          // before the form appears.
          ofrmMain.LoadFeature(ofrmMain.LoadedFeature, ofrmMain.LoadedFeatureArgs, false);
        }
        // A minimized main window is restored to Normal before it is used as the dialog's parent.
        if (ofrmMain.WindowState == FormWindowState.Minimized)
        {
          if (ofrmMain.InvokeRequired)
          {
            ofrmMain.BeginInvoke((MethodInvoker)delegate
            {
              ofrmMain.WindowState = FormWindowState.Normal;
            });
          }
          else
          {
            ofrmMain.WindowState = FormWindowState.Normal;
          }
        }
      }
      catch (Exception ex)
      {
        LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "PopForm", "Pop3", ex);
      }
      if (ofrmMain.InvokeRequired)
      {
        ofrmMain.BeginInvoke((MethodInvoker)delegate
        {
          ofrmMain.BringToFront();
        });
      }
      else
      {
        ofrmMain.BringToFront();
      }
      if (center)
      {
        ((Form)form).StartPosition = FormStartPosition.CenterParent;
      }
      result = frmMessageBox.ShowEx(ofrmMain, form, dimOwner);

    }
    else if (owner == null)
    {
      if (center)
      {
        ((Form)form).StartPosition = FormStartPosition.CenterScreen;
      }
      result = ((Form)form).ShowDialog();
    }
    else
    {
      // With some other owner, the main window is still brought forward if it exists, and the
      // dialog is centered on the passed owner.
      if (ofrmMain != null && ofrmMain.InvokeRequired)
      {
        ofrmMain.BeginInvoke((MethodInvoker)delegate
        {
          ofrmMain.BringToFront();
        });
      }
      else if (ofrmMain != null)
      {
        ofrmMain.BringToFront();
      }
      if (center)
      {
        ((Form)form).StartPosition = FormStartPosition.CenterParent;
      }
      result = ((Form)form).ShowDialog(owner);
    }
  }
  catch (Exception ex)
  {
    LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "PopForm", "Something wrong happened", ex);
  }
  return result;

}

        /// <summary>
        /// Null and zero-length arrays count as empty. A non-array object makes the cast throw,
        /// which is logged and answered with false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsEmpty(object array)
{
  bool result = false;
  if (array == null)
  {
    return true;
  }
  try
  {
    if (((Array)array).Length == 0)
    {
      result = true;
    }
  }
  catch (Exception ex)
  {
    LogManager.logError(moduleName, POOL_OVERRIDE_NAME, "IsEmpty", "Something wrong happened", ex);
  }
  return result;
}
    }
}
