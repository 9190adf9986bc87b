/*
 * Runs child animations one after another from a FIFO queue, acting as one composite animation.
 * Begin starts children until one stays incomplete. Pulse forwards time to that child and, once it
 * completes, ends it and resumes Begin. End ends the current child and each one still queued.
 */
using System.Collections.Generic;

namespace MessageCenter.Animation {

    internal sealed class AnimationSequence : Animation {
        private Queue<Animation> queue;
        private Animation currentAnimation;

        /// <summary>
        /// A null array, as from an explicit null argument, gives an empty sequence that completes
        /// on its first Begin.
        /// </summary>
        public AnimationSequence(params Animation[] animations) {
            // Allow null-arg, create empty queue
            if(animations == null) {
                queue = new Queue<Animation>();
                return;
            }

            queue = new Queue<Animation>(animations);
        }

        public void Add(Animation animation) {
            queue.Enqueue(animation);
        }

        /// <summary>
        /// Children that complete inside their own Begin, such as AnimationAction, are ended and
        /// skipped at once, so one call can run several of them.
        /// </summary>
        public override void Begin() {
            while(true) {
                if(this.queue.Count == 0) {
                    IsComplete = true;
                    return;
                }

                this.currentAnimation = this.queue.Dequeue();
                this.currentAnimation.StartTime = System.DateTime.Now;
                this.currentAnimation.Begin();

                if(this.currentAnimation.IsComplete) {
                    this.currentAnimation.End();
                    this.currentAnimation = null;
                    continue;
                }

                break;//while
            }
        }

        public override void Pulse(System.TimeSpan elapsed) {
            // The passed elapsed value is replaced by the time since the current child started, so
            // each child sees its own clock starting at zero.
            elapsed = System.DateTime.Now - this.currentAnimation.StartTime;
            this.currentAnimation.Pulse(elapsed);

            if(this.currentAnimation.IsComplete) {
                this.currentAnimation.End();
                this.currentAnimation = null;
                this.Begin();
            }
        }

        public override void End() {
            while(this.currentAnimation != null) {
                // Children still queued are ended here without Begin having been called on them.
                this.currentAnimation.End();
                this.currentAnimation = (this.queue.Count > 0) ? this.queue.Dequeue() : null;
            }
        }
    }
}
