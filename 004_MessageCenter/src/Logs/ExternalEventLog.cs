/*
 * Forwards serialized events to optional external loggers: ordinary events go to ILogger with the
 * caller's async flag, and error reports go to IDebugLogger. Either logger may be null, in which
 * case that kind of event is dropped without notice.
 */
using System;
using System.Diagnostics;

namespace MessageCenter.Logs {
    internal sealed class ExternalEventLog : EventLog {
        internal ExternalEventLog(ILogger logger = null, IDebugLogger debugLogger = null) {
            Logger = logger;
            DebugLogger = debugLogger;
        }

        private ILogger Logger;
        private IDebugLogger DebugLogger;

        internal override void Add(Event ev, bool async) {
            string str;
            // If serialization fails the event is traced and skipped, so the logger is not called
            // with a partial string.
            try {
                str = ev.ToString();
            } catch(Exception e) {
                Trace.WriteLine("[Event#ToString] " + e.ToString());
                return;
            }
            // Logger exceptions are traced here and not passed on to the caller.
            try {
                Logger?.Log(str, async);
            } catch(Exception e) {
                Trace.WriteLine("[ILogger#Log] " + e.ToString());
            }
        }

        internal override void Add(ErrorEvent ev) {
            string str;
            try {
                str = ev.ToString();
            } catch(Exception e) {
                Trace.WriteLine("[ErrorEvent#ToString] " + e.ToString());
                return;
            }
            try {
                DebugLogger?.LogError(str);
            } catch(Exception e) {
                Trace.WriteLine("[IDebugLogger#LogError] " + e.ToString());
            }
        }

        internal override void Flush(bool async) {
            // Return silently when exception occurrs, without logging (we can't handle it here anyway)
            try {
                Logger?.Flush(async);
            } catch(Exception) {
                // Potential endless loop
            }
        }
    }
}
