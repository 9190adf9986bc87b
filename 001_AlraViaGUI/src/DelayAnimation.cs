/*
 * Waits for a set time span: the first pulse whose elapsed time reaches the delay completes it, so
 * 100 ms on a 50 ms timer ends at about the second tick.
 */
using System;

namespace AlraVia.GUI
{
    public class DelayAnimation : Animation
    {
        private System.TimeSpan delay;

        public DelayAnimation(System.TimeSpan delay)
        {
            this.delay = delay;
        }

        public override void Begin()
        {
            // No action needed for Begin
        }

        public override void Pulse(System.TimeSpan elapsed)
        {
            if (elapsed >= this.delay)
            {
                this.IsComplete = true;
            }
        }

        public override void End()
        {
            // No action needed for End
        }
    }
}
