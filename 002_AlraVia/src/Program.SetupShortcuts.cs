/*
 * Runs the application's setup steps. It reads a cached browser level value and fills it in when
 * empty, records a start event, and creates shortcuts, a scheduled scan and context menu entries.
 * Each step writes registry values through the shared RegistryManager, refreshes the application
 * record with the current time and logs an EventLog carrying the machine id. The first three
 * methods catch exceptions and pass them to FileLogger.ExceptionLogger instead of rethrowing.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Windows.Forms;
using AlraVia.Managers;
using Reason.rsEngine.EventLogManager;
using Reason.rsEngine.UpdateManager;
using Reason.rsEngine.Utilities;

namespace AlraVia
{
    static partial class Program
    {

        /// <summary>
        /// Returns false on every path. Its only output is sLinkTo, which stays empty when every
        /// browser is found or when an exception occurs before the property lookup completes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CheckQuiteMode(out string sLinkTo)
        {
            // An out parameter must be assigned before any return or throw, so it starts empty.
            sLinkTo = "";
            try
            {
                string strReg = (string)AlraVia.Shared.RegistryManager.GetRegiValue("QuiteMode");
                // An empty stored value means nothing has been cached yet. The browser level is
                // fetched and its name is written back, or an empty string when no level is
                // returned, so later calls read the registry instead.
                if (strReg.Length == 0)
                {
                    strReg = (string)BrowserManager.GetIELevel();
                    AlraVia.Shared.RegistryManager.Writestring("QuiteMode", (strReg.Length > 0 ? BrowserManager.GetIELevelName(strReg) : ""));
                }

                string InsessionFixer = "";
                // InsessionFixer is filled by the out argument and selects which fixer property is
                // read below.
                if (BrowserManager.IsFoundAllBrowser(out InsessionFixer))
                {
                    return false;
                }

                sLinkTo = (string)GetFixerProperties("LinkTo", InsessionFixer);
                return false;
            }
            catch (Exception ex)
            {
                FileLogger.ExceptionLogger(ApplicationConstants.Owner, Constants.ProgramClass, Constants.CheckQuiteMode, Constants.TargetApplication, ex);
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogApplicationData(object oEventHAndle)
        {
            try
            {
                // Set before the registry write, so the flag holds even if a later step throws.
                Program.IsICB = true;
                AlraVia.Shared.RegistryManager.Writestring(AlraVia.Constants.Product, "20068");

                ApplicationData.UpdateApplicationRecord(EventLog.CurrentTime);

                // oEventHAndle is cast to string here. A non-string argument makes the cast throw,
                // so the start event is skipped and the exception goes to the catch below.
                Logger.Log(new EventLog(AlraVia.Constants.Application, "", Constants.ApplicationStart, (string)oEventHAndle, 0, 0, 0, 0, 0, 0, 0, (string)MachineDetails.GetMachineId()), FileLogger.DisplayLevel());
            }
            catch (Exception ex)
            {
                FileLogger.ExceptionLogger(ApplicationConstants.Owner, Constants.ProgramClass, Constants.LogApplicationData, Constants.TargetApplication, ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CreateShortCutsInFolder(bool blDesktop, bool blStartMenu, bool blQuickLaunch, object oEventHAndle)
        {
            Reason.rsEngine.Utilities.ShellUtils.Shortcut shorcutObj = null;
            try
            {
                // The product is marked installed and the application record refreshed before any
                // optional section runs. These writes therefore happen even if every section
                // fails.
                AlraVia.Shared.RegistryManager.Writestring(AlraVia.Constants.Product, AlraVia.Constants.ProductInstalled);
                ApplicationData.UpdateApplicationRecord(EventLog.CurrentTime);

                /*
                 * Desktop
                 */
                if (blDesktop)
                {
                    // Each section has its own try block. A failure is logged with a section
                    // suffix such as " Desktop", and the remaining sections still run.
                    try
                    {
                        ApplicationShortcuts.CreateShortcutInDesktop(Program.ofrmMain, true, false);
                        ApplicationShortcuts.CreateICBShortcutInDesktop(Program.ofrmMain);
                    }
                    catch (Exception ex)
                    {
                        FileLogger.ExceptionLogger(ApplicationConstants.Owner, Constants.ProgramClass, Constants.CreateShortCutsInFolder, AlraVia.Constants.TargetApplication + " Desktop", ex);
                    }
                }

                /*
                 * Start Menu
                 */
                if (blStartMenu)
                {
                    try
                    {
                        string sStartMenuFolder = Paths.AppendTextToPath(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu), ApplicationConstants.Owner);
                        // The shortcut is written only when this folder is newly created. When the
                        // folder already exists the section does nothing, so a repeated setup
                        // leaves the existing Start menu entry as it is.
                        if (!Directory.Exists(sStartMenuFolder))
                        {
                            Directory.CreateDirectory(sStartMenuFolder);

                            shorcutObj = new Reason.rsEngine.Utilities.ShellUtils.Shortcut((string)Paths.GetRegiFilePath(ApplicationShortcuts.ApplicationFolder));
                            shorcutObj.Arguments = AlraVia.Constants.MSShortcutFile;
                            // The description is the target's file name without extension, so a
                            // path ending in "AlraVia.exe" gives "AlraVia".
                            shorcutObj.Description = Path.GetFileNameWithoutExtension((string)Paths.GetRegiFilePath(ApplicationShortcuts.ApplicationFolder));
                            shorcutObj.Save(Paths.AppendTextToPath(sStartMenuFolder, AlraVia.Constants.ICBShortcut));
                        }
                    }
                    catch (Exception ex)
                    {
                        FileLogger.ExceptionLogger(ApplicationConstants.Owner, Constants.ProgramClass, Constants.CreateShortCutsInFolder, AlraVia.Constants.TargetApplication + " Start menu", ex);
                    }
                }



                /*
                 * Qucik Launch 
                 */
                if (blQuickLaunch)
                {

                    try
                    {
                        AlraVia.Shared.RegistryManager.Writestring(GlobalConstants.QuickLaunch, GlobalConstants.QuickLaunchEnabled);
                        // The scan hour comes from GetScheduledScanHour and the minute from the
                        // current time. A setup run at 14:37 with an hour of 9 schedules the scan
                        // for 9:37.
                        AutomationManager.CreateScheduledScan(AutomationManager.ScheduledScanName, AutomationManager.ScheduledScanDescription, 1, AutomationManager.GetScheduledScanHour(), EventLog.CurrentTime.Minute);
                        // Entries are added for both files and folders, one call each.
                        AutomationManager.AddContextMenu(AutomationManager.ContentMenuTypes.File);
                        AutomationManager.AddContextMenu(AutomationManager.ContentMenuTypes.Folder);
                    }
                    catch (Exception ex)
                    {
                        FileLogger.ExceptionLogger(ApplicationConstants.Owner, Constants.ProgramClass, Constants.CreateShortCutsInFolder, AlraVia.Constants.TargetApplication + " Quick Launch", ex);
                    }
                }

                // Stored as the decimal string of the current time's Ticks.
                AlraVia.Shared.RegistryManager.Writestring(GlobalConstants.LastQuickViewDateTime, EventLog.CurrentTime.Ticks.ToString());
                string autoSchedulerName = "";
                // Replace removes every "LinkTo" occurrence before trimming, so "LinkTo Nightly"
                // yields "Nightly". A handle without that text leaves the scheduler name empty.
                if (((string)oEventHAndle).Contains("LinkTo"))
                {
                    autoSchedulerName = ((string)oEventHAndle).Replace("LinkTo", "").Trim();
                }
                Logger.Log(new EventLog(AlraVia.Constants.Application, autoSchedulerName, Constants.Setup, (string)oEventHAndle, 0, 0, 0, 0, 0, 0, 0, (string)MachineDetails.GetMachineId()), FileLogger.DisplayLevel());
            }
            catch (Exception ex)
            {
                FileLogger.ExceptionLogger(ApplicationConstants.Owner, Constants.ProgramClass, Constants.CreateShortCutsInFolder, Constants.TargetApplication, ex);
            }
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetFixerProperties(object strProperty)
        {
            bool blCheck = false;

            // Only "NoChrome" is matched regardless of case: "nochrome" and "NOCHROME" both return
            // true.
            string strLower = ((string)strProperty).ToLower();
            if (strLower == "NoChrome".ToLower())
            {
                blCheck = true;
            }
            else
            {
                // All other names must match exactly, including case. "No" returns true but "no"
                // returns false.
                switch ((string)strProperty)
                {
                    case ("NoFirefox"):
                    case ("NoInternetEplorer"):
                    case ("No"):
                    case ("CBNo"):
                    case ("NAChromeBrowserDescr"):
                    case ("NADupeScanDescr"):
                    case ("Home_InstallScanClickCB"):
                    case ("Home_InstallScanMouseLtitemCB"):
                    case ("Success"):
                    case ("Errors"):
                    case ("Processed"):
                    case ("PasswordRecovered"):
                    case ("BrowserCleaned"):
                    case ("ExtensionsFound"):
                    case ("YesDontCheckBB"):
                    case ("Dupes"):
                    case ("Cookies"):
                    case ("Continue"):
                    case ("NAChromeFixerDescr1"):
                    case ("aAllaposb3NachromeaaOnp"):
                    case ("NAChromeFixerDescr"):
                    case ("NoFirefoxAeAadOn"):
                    case ("NoInternetE2plorerAeA"):
                    case ("NoAaBrowse2Not"):
                    case ("CBNoFAeA4s2GCofB5l"):
                    case ("AB5BBlpo2FAcAretC"):
                    case ("Ab4idee3BeDDirec7"):
                    case ("NAChromeBrowserDescrAf"):
                    case ("NAd0FRchlDuEdupeSe7"):
                        blCheck = true;
                        break;
                    default:
                        break;
                }
            }

            // Any name not listed returns false.
            return blCheck;
        }              
    }
}
