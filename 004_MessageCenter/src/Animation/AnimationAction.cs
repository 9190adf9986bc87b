/*
 * Wraps a callback as an animation that marks itself complete and runs the callback during Begin,
 * swallowing any exception, so a sequence moves straight past it.
 */
using System;

namespace MessageCenter.Animation {
    internal sealed class AnimationAction : Animation {
        private Action Notify;
        public AnimationAction(Action notify) {
            Notify = notify;
        }

        public override void Begin() {
            IsComplete = true;
            try {
                Notify.Invoke();
            } catch(Exception) { }
        }
        public override void End() { }
        public override void Pulse(TimeSpan elapsed) { }
    }
}
