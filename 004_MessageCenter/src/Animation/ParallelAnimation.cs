/*
 * Runs several animations together, sharing one start time and the same elapsed value. Each child
 * is ended and dropped as soon as it completes, and the group completes when none remain. End
 * finishes any children still running.
 */
using System;
using System.Collections.Generic;

namespace MessageCenter.Animation
{
    internal sealed class ParallelAnimation : Animation
    {
        private List<Animation> list;

        public ParallelAnimation(params Animation[] animations)
        {
            list = new List<Animation>(animations);
        }

        public override void Begin()
        {
            StartTime = DateTime.Now;
            // Iterating backwards lets RemoveAt drop finished children without skipping the one
            // after them.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                Animation animation = list[i];
                // Children get the group's start time so their elapsed times line up.
                animation.StartTime = StartTime;

                animation.Begin();
                if (animation.IsComplete)
                {
                    animation.End();
                    list.RemoveAt(i);
                }
            }

            // We may have just completed for some reason.
            if (list.Count == 0)
            {
                IsComplete = true;
            }
        }

        public override void Pulse(TimeSpan elapsed)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                Animation animation = list[i];
                animation.Pulse(elapsed);
                if (animation.IsComplete)
                {
                    animation.End();
                    list.RemoveAt(i);
                }
            }

            if (list.Count == 0)
            {
                IsComplete = true;
            }
        }

        public override void End()
        {
            foreach (Animation animation in list)
            {
                animation.End();
            }
            // Clearing the list means a second call to End does not end the same children again.
            list.Clear();
        }
    }
}
