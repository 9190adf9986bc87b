using System;
using System.IO;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using Reason.rsEngine;
using Reason.rsEngine.Utilities;

namespace AlraVia.Managers
{
    /// <summary>
    /// What the program sets up to run without the user: the daily scheduled scan in the Task
    /// Scheduler and the "scan with" entries of the file and folder context menus.
    /// </summary>
    internal static partial class AutomationManager
    {
        /// <summary>
        /// A value the program keeps under its registry key for an automation, e.g. the time of
        /// the last scan ("year,month,day,hour,minute") under the scheduled scan's name.
        /// </summary>
        internal static bool GetRegistryValue(string name, out string value)
        {
            value = Convert.ToString(RegistryUtils.GetRegValue(name));
            return value.Length > 0;
        }

        internal static void SetRegistryValue(string name, string value)
        {
            RegistryUtils.SetRegValue(name, value);
        }

        internal enum ContentMenuTypes
        {
            File,
            Folder
        }

        internal const string ScheduledScanName = "AlraVia Scheduled Scan";
        internal const string ScheduledScanDescription = "Runs the daily AlraVia scan.";
        private const string SETTING_FRIEND_ID = "FRIEND_ID";
        private const string CONTEXT_MENU_VERB = "AlraVia";

        private static string ProgramPath
        {
            get { return Manager.CurrentPath; }
        }

        /// <summary>The hour of the daily scan: a daytime hour, spread over installs.</summary>
        internal static int generateDailyScanHour()
        {
            return new Random().Next(10, 17);
        }

        /// <summary>Gives this install its friend ID once; later calls keep it.</summary>
        internal static void generateFriendID()
        {
            if (Settings.getSettingString(SETTING_FRIEND_ID).Length == 0)
                Settings.setSetting(SETTING_FRIEND_ID, Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// Registers (or replaces) the task that starts the program's scheduled scan every
        /// interval days at hour:minute.
        /// </summary>
        internal static bool createScheduledScan(string name, string description, int interval, int hour, int minute)
        {
            try
            {
                using (TaskService taskService = new TaskService())
                {
                    TaskDefinition definition = taskService.NewTask();
                    definition.RegistrationInfo.Description = description;
                    definition.Triggers.Add(new DailyTrigger((short)interval) { StartBoundary = DateTime.Today.AddHours(hour).AddMinutes(minute) });
                    definition.Actions.Add(new ExecAction(ProgramPath, AlraviaArguments.SCHEDULED_SCAN, Path.GetDirectoryName(ProgramPath)));
                    taskService.RootFolder.RegisterTaskDefinition(name, definition);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogManager.logError(Program.moduleName, "AutomationManager", "createScheduledScan", name, ex);
                return false;
            }
        }

        internal static bool removeScheduledScan(string name)
        {
            try
            {
                using (TaskService taskService = new TaskService())
                {
                    taskService.RootFolder.DeleteTask(name, false);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogManager.logError(Program.moduleName, "AutomationManager", "removeScheduledScan", name, ex);
                return false;
            }
        }

        /// <summary>Removes every task that runs the program's scheduled scan, whatever its name.</summary>
        internal static void removeAllScheduledScans()
        {
            try
            {
                using (TaskService taskService = new TaskService())
                {
                    foreach (Task task in taskService.RootFolder.Tasks)
                    {
                        foreach (Microsoft.Win32.TaskScheduler.Action action in task.Definition.Actions)
                        {
                            ExecAction exec = action as ExecAction;
                            if (exec != null && string.Equals(exec.Path, ProgramPath, StringComparison.OrdinalIgnoreCase) && exec.Arguments == AlraviaArguments.SCHEDULED_SCAN)
                            {
                                taskService.RootFolder.DeleteTask(task.Name, false);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(Program.moduleName, "AutomationManager", "removeAllScheduledScans", "", ex);
            }
        }

        private static string contextMenuKey(ContentMenuTypes type)
        {
            return "Software\\Classes\\" + (type == ContentMenuTypes.File ? "*" : "Directory") + "\\shell\\" + CONTEXT_MENU_VERB;
        }

        /// <summary>Adds "scan with" to the context menu of files or folders: it starts the program with SHOW and the item.</summary>
        internal static bool addRightClickContectMenu(ContentMenuTypes type)
        {
            string key = contextMenuKey(type);
            return RegistryUtils.SetRegistryValue(Registry.CurrentUser, key, "", LanguageManager.GetString("ContextMenuScan", "Scan with AlraVia"))
                && RegistryUtils.SetRegistryValue(Registry.CurrentUser, key, "Icon", ProgramPath)
                && RegistryUtils.SetRegistryValue(Registry.CurrentUser, key + "\\command", "", "\"" + ProgramPath + "\" \"" + AlraviaArguments.SHOW + "%1\"");
        }

        internal static bool removeRightClickContectMenu(ContentMenuTypes type)
        {
            return RegistryUtils.DeleteRegistryKey(Registry.CurrentUser, contextMenuKey(type), true);
        }

        internal static bool existsRightClickContectMenu(ContentMenuTypes type)
        {
            return RegistryUtils.RegistryKeyExists(Registry.CurrentUser, contextMenuKey(type) + "\\command");
        }
    }
}
