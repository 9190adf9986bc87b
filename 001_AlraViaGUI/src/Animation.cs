/*
 * Base type for timed animations: a driver sets StartTime, calls Begin, pulses with time since
 * start until IsComplete turns true, then calls End.
 */
using System;

namespace AlraVia.GUI
{
    public abstract class Animation
    {
        private System.DateTime startTime;
        private bool isComplete;

        protected Animation() :
        base()
        {

        }

        public abstract void Begin();
        public abstract void Pulse(System.TimeSpan elapsed);
        public abstract void End();

        public System.DateTime StartTime
        {
            get { return this.startTime; }
            // Set by the manager and the sequence just before Begin.
            internal set
            {
                this.startTime = value;
            }
        }

        public bool IsComplete
        {
            get { return this.isComplete; }
            protected set { this.isComplete = value; }
        }
    }
}
