/*
 * Abstract sink for events: the entry points here only choose the async flag or hop to the thread
 * pool, and subclasses do the actual writing.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace MessageCenter.Logs {
    internal abstract class EventLog {
        internal void Add(Event ev) {
            Add(ev, false);
        }
        internal void AddAsync(Event ev) {
            Add(ev, true);
        }

        /// <summary>
        /// ErrorEvent is not an Event, so Add(ev) below binds to the abstract Add(ErrorEvent);
        /// failures while queuing or writing go to Trace rather than to the caller.
        /// </summary>
        internal void AddAsync(ErrorEvent ev) {
            if(ev == null)
                return;

            try {
                ThreadPool.QueueUserWorkItem((object _) => {
                    try {
                        Add(ev);
                    } catch(Exception e) {
                        Trace.WriteLine("[EventLog#Add(ErrorEvent)] " + e.ToString());
                    }
                });
            } catch(Exception e) {
                Trace.WriteLine("[EventLog#AddAsync(ErrorEvent)] " + e.ToString());
            }
        }

        internal abstract void Add(Event ev, bool async);
        internal abstract void Flush(bool async);

        internal abstract void Add(ErrorEvent ev);
    }
}
