using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Newtonsoft.Json;

namespace Reason.rsEngine
{
    /// <summary>
    /// Program and engine events (scan done, threats cleaned, settings changed …). Each event is
    /// first written to a queue file under the user's local application data, so none is lost
    /// when the program ends or the server can't be reached; sending takes queued events to the
    /// API server through the one send method below and removes those that were delivered.
    /// </summary>
    public static class EventLogManager
    {
        public enum EventLogTypes
        {
            Threat,
            Threats
        }

        public enum EventLogGroupings
        {
            Cleaned
        }

        public class EventLog
        {
            public string Name;
            public string Description;
            public string Category;
            public string Type;
            public int Value1;
            public int Value2;
            public int Value3;
            public int Value4;
            public int Value5;
            public int Value6;
            public int Value7;
            public string Version;
            public DateTime Date;

            public EventLog()
            {
            }

            public EventLog(string name, string description, string category, string type,
                int value1, int value2, int value3, int value4, int value5, int value6, int value7, string version)
            {
                Name = name;
                Description = description;
                Category = category;
                Type = type;
                Value1 = value1;
                Value2 = value2;
                Value3 = value3;
                Value4 = value4;
                Value5 = value5;
                Value6 = value6;
                Value7 = value7;
                Version = version;
                Date = DateTime.Now;
            }
        }

        private static readonly object queueLock = new object();

        public static string QueueFilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AlraVia", "eventlog.queue.json");
            }
        }

        public static List<EventLog> getQueuedEventLogs()
        {
            lock (queueLock)
            {
                string path = QueueFilePath;
                if (!File.Exists(path))
                {
                    return new List<EventLog>();
                }
                return JsonConvert.DeserializeObject<List<EventLog>>(File.ReadAllText(path)) ?? new List<EventLog>();
            }
        }

        private static void saveQueue(List<EventLog> queue)
        {
            string path = QueueFilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(queue, Formatting.Indented));
        }

        /// <summary>Adds the event to the queue; it leaves with the next send.</summary>
        public static void addQueuedEventLog(EventLog eventLog)
        {
            if (eventLog == null)
            {
                return;
            }
            try
            {
                lock (queueLock)
                {
                    List<EventLog> queue = getQueuedEventLogs();
                    queue.Add(eventLog);
                    saveQueue(queue);
                }
            }
            catch (Exception error)
            {
                LogManager.logError("rsEngine", "EventLogManager", "addQueuedEventLog", "", error);
            }
        }

        public static void Add(EventLog eventLog)
        {
            addQueuedEventLog(eventLog);
        }

        public static void writeEvent(EventLog eventLog)
        {
            addQueuedEventLog(eventLog);
        }

        public static void EventLogEntryCreateActionCompleted(EventLog eventLog)
        {
            addQueuedEventLog(eventLog);
        }

        public static void writeException(string manager, string className, string method, string type, Exception error)
        {
            LogManager.logError(manager, className, method, type, error);
        }

        /// <summary>
        /// Queues the event and sends the queue: on a pool thread when async, else before
        /// returning. Events the server did not take stay queued.
        /// </summary>
        public static void sendEventLog(EventLog eventLog, bool async)
        {
            addQueuedEventLog(eventLog);
            if (async)
            {
                ThreadPool.QueueUserWorkItem(delegate { sendQueuedEventLogs(); });
            }
            else
            {
                sendQueuedEventLogs();
            }
        }

        /// <summary>Sends queued events in order until one fails; returns how many were sent.</summary>
        public static int sendQueuedEventLogs()
        {
            int sent = 0;
            try
            {
                lock (queueLock)
                {
                    List<EventLog> queue = getQueuedEventLogs();
                    while (sent < queue.Count && send(queue[sent]))
                    {
                        sent++;
                    }
                    if (sent > 0)
                    {
                        queue.RemoveRange(0, sent);
                        saveQueue(queue);
                    }
                }
            }
            catch (Exception error)
            {
                LogManager.logError("rsEngine", "EventLogManager", "sendQueuedEventLogs", "", error);
            }
            return sent;
        }

        /// <summary>The one place an event leaves the machine: the API client posts it to the API server.</summary>
        private static bool send(EventLog eventLog)
        {
            return APIManager.sendEventLog(eventLog);
        }
    }
}
