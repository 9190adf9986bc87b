using System;
using Microsoft.Win32.TaskScheduler;
using Reason.rsEngine;

namespace AlraVia.Managers
{
    internal static partial class AutomationManager
    {
        /// <summary>When the scheduled scan of that name starts each day; null when none is registered.</summary>
        internal static DateTime? getScheduledScanStart(string name)
        {
            try
            {
                using (TaskService taskService = new TaskService())
                {
                    Task task = taskService.GetTask(name);
                    if (task == null || task.Definition.Triggers.Count == 0)
                        return null;
                    return task.Definition.Triggers[0].StartBoundary;
                }
            }
            catch (Exception ex)
            {
                LogManager.logError(Program.moduleName, "AutomationManager", "getScheduledScanStart", name, ex);
                return null;
            }
        }
    }
}
