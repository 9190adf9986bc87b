using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MessageCenter.Animation {
    /// <summary>
    /// Owns one WinForms timer and pulses every active animation on each tick, retiring those that
    /// report completion. The timer ticks on the message loop of the thread that creates the
    /// manager (FormManager creates it on the Pump thread).
    /// </summary>
    internal sealed class AnimationManager : IDisposable {
        private readonly List<Animation> activeAnimations = new List<Animation>();
        private readonly Timer timer = new Timer { Interval = 50 };

        public AnimationManager() {
            timer.Tick += HandleTick;
            timer.Enabled = true;
        }

        /// <summary>
        /// StartTime is stamped before Begin so elapsed time counts from the add. An animation
        /// already complete after Begin is ended at once and never stored.
        /// </summary>
        public void Add(Animation animation) {
            if(animation == null)
                throw new ArgumentNullException(nameof(animation));

            animation.StartTime = DateTime.Now;
            animation.Begin();

            if(animation.IsComplete)
                animation.End();
            else
                activeAnimations.Add(animation);
        }

        private void HandleTick(object sender, EventArgs e) {
            // Elapsed time is measured per animation from its own StartTime. Completed animations
            // are removed after the loop, because removing while enumerating would throw.
            List<Animation> completed = null;
            // One that throws is retired, so the others are still removed and ended only once.
            foreach(Animation animation in activeAnimations) {
                try {
                    animation.Pulse(DateTime.Now - animation.StartTime);
                    if(animation.IsComplete) {
                        animation.End();
                        (completed = completed ?? new List<Animation>()).Add(animation);
                    }
                } catch {
                    (completed = completed ?? new List<Animation>()).Add(animation);
                }
            }
            if(completed != null)
                activeAnimations.RemoveAll(completed.Contains);
        }

        public void Dispose() {
            timer.Tick -= HandleTick;
            timer.Dispose();
        }
    }
}
