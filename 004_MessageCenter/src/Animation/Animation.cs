/*
 * Base for timed animations: a runner stamps StartTime, calls Begin, pulses until IsComplete, then
 * calls End.
 */
using MessageCenter.Util;
using System;

namespace MessageCenter.Animation {
    internal abstract class Animation {
        public DateTime StartTime { get; internal set; }
        public bool IsComplete { get; protected set; }
        public abstract void Begin();
        public abstract void Pulse(TimeSpan elapsed);
        public abstract void End();
    }
}
