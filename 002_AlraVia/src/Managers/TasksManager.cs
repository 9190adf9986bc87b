using System;
using System.Threading;
using Reason.rsEngine;

namespace AlraVia.Managers
{
    /// <summary>Timed work of the running program.</summary>
    internal static class TasksManager
    {
        private static Timer delayRTPTimer;
        private static Timer updateCheckTimer;

        /// <summary>
        /// Checks every interval milliseconds whether the hold on real-time protection
        /// (Program.DelayRTP) has passed; then clears it and starts protection as Main does on a
        /// start without a hold.
        /// </summary>
        internal static void createDelayRTPTask(int interval)
        {
            if (delayRTPTimer != null)
                delayRTPTimer.Dispose();
            delayRTPTimer = new Timer(delegate { endDelayRTP(DateTime.Now); }, null, interval, interval);
        }

        /// <summary>
        /// Checks for a newer version of the program (UpdateManager.CheckUpdates) dueTime
        /// milliseconds from now, then every interval milliseconds.
        /// </summary>
        internal static void createUpdateCheckTask(int dueTime, int interval)
        {
            if (updateCheckTimer != null)
                updateCheckTimer.Dispose();
            updateCheckTimer = new Timer(delegate { UpdateManager.CheckUpdates(); }, null, dueTime, interval);
        }

        internal static bool endDelayRTP(DateTime now)
        {
            long delay = Program.DelayRTP;
            if (delay == 0 || now.Ticks < delay)
                return false;
            Program.DelayRTP = 0;
            ProtectionManagerClient.RunAsClient = true;
            if (Settings.getSettingString(Program.SETTING_FIRST_RUN_DONE) == Program.SETTING_VALUE_ON)
                Program.startProtection(false);
            return true;
        }
    }
}
