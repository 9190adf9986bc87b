/*
 * Does nothing but wait, completing on the first Pulse whose elapsed time reaches the delay; a
 * zero delay completes on the first Pulse.
 */
using System;

namespace MessageCenter.Animation {
    internal sealed class DelayAnimation : Animation {
        private TimeSpan delay;
        public DelayAnimation(TimeSpan delay) {
            this.delay = delay;
        }

        public override void Begin() { }
        public override void Pulse(TimeSpan elapsed) {
            if(elapsed >= delay)
                IsComplete = true;
        }
        public override void End() { }
    }
}
