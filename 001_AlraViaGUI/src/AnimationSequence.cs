/*
 * Plays child animations one after another as a single animation. Begin dequeues children, giving
 * each a fresh StartTime, and ends at once any that complete inside their own Begin. It stops at
 * the first child still running, and when the queue empties the sequence marks itself complete.
 */
using System;
using System.Collections.Generic;

namespace AlraVia.GUI
{
    public sealed class AnimationSequence : Animation
    {
        private Queue<Animation> queue;
        private Animation currentAnimation;

        public AnimationSequence(params Animation[] animations)
        {
            // A null params array gives an empty queue, so Begin completes the sequence at once.
            this.queue = (animations == null) ? new Queue<Animation>() : new Queue<Animation>(animations);
        }

        public void Add(Animation animation)
        {
            this.queue.Enqueue(animation);
        }

        public override void Begin()
        {
            try
            {
                while (true)
                {
                    if (this.queue.Count == 0)
                    {
                        this.IsComplete = true;
                        break;
                    }
                    else
                    {
                        this.currentAnimation = this.queue.Dequeue();
                        this.currentAnimation.StartTime = DateTime.Now;
                        this.currentAnimation.Begin();
                    }

                    if (this.currentAnimation.IsComplete == false)
                    {
                        break;
                    }

                    this.currentAnimation.End();
                    this.currentAnimation = null;
                }
            }
            catch { }
        }

        public override void Pulse(System.TimeSpan elapsed)
        {
            try
            {
                // The passed-in value is replaced by time since the current child's start, because
                // the driver measures from the sequence's own start.
                elapsed = DateTime.Now - this.currentAnimation.StartTime;
                currentAnimation.Pulse(elapsed);

                if (this.currentAnimation.IsComplete)
                {
                    this.currentAnimation.End();
                    this.currentAnimation = null;
                    // Starts the next queued child, or completes the sequence if none remain.
                    this.Begin();
                }
            }
            catch { }
        }

        public override void End()
        {
            try
            {
                // Ends the running child, then calls End on each still-queued child, though those
                // were never begun.
                while (this.currentAnimation != null)
                {
                    this.currentAnimation.End();
                    this.currentAnimation = (this.queue.Count > 0) ? this.queue.Dequeue() : null;
                }
            }
            catch { }
        }
    }
}
