using System.Threading;

namespace Reason.rsEngine
{
    /// <summary>Tells the servers, at a fixed interval, that the program runs.</summary>
    public static class HeartbeatManager
    {
        private const string HEARTBEAT_EVENT = "Heartbeat";
        private static Timer heartbeatTimer;

        /// <summary>
        /// Sends a heartbeat event every interval milliseconds, from now on. One heartbeat waiting
        /// in the event queue is enough, so none is added while one has not left.
        /// </summary>
        public static void startHeartbeat(int interval)
        {
            if (heartbeatTimer != null)
                heartbeatTimer.Dispose();
            heartbeatTimer = new Timer(delegate { beat(); }, null, 0, interval);
        }

        private static void beat()
        {
            if (EventLogManager.getQueuedEventLogs().Exists(e => e.Name == HEARTBEAT_EVENT))
            {
                EventLogManager.sendQueuedEventLogs();
                return;
            }
            EventLogManager.sendEventLog(new EventLogManager.EventLog(HEARTBEAT_EVENT, "", "", "", 0, 0, 0, 0, 0, 0, 0, Manager.CurrentClientVersion), false);
        }
    }
}
