using System;
using System.Threading;
using AlraVia.GUI;
using Xunit;

namespace AlraVia.Tests.GUI
{
    public class AnimationTests
    {
        private class Target
        {
            private int width;
            public int Sets;
            public int Width { get { return width; } set { width = value; Sets++; } }
        }

        // The manager's timer tick is driven here directly: a WinForms timer on the test thread
        // only fires while no other thread of the test process holds the X connection.
        private static void RunUntilIdle(AnimationManager manager)
        {
            System.Reflection.MethodInfo tick = typeof(AnimationManager).GetMethod("timer1_Tick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            DateTime until = DateTime.Now.AddSeconds(5);
            while (manager.Animating && DateTime.Now < until)
            {
                Thread.Sleep(manager.PulseInterval);
                tick.Invoke(manager, new object[] { null, EventArgs.Empty });
            }
        }

        [Fact]
        public void SequenceRunsDelayThenTweensPropertyToItsEnd()
        {
            Target target = new Target { Width = 0 };
            AnimationManager manager = new AnimationManager();
            AnimationSequence sequence = new AnimationSequence(new DelayAnimation(TimeSpan.FromMilliseconds(50)));
            sequence.Add(new PropertyAnimation("Width", target, 200, TimeSpan.FromMilliseconds(150), new IntegerAnimator()));
            manager.Add(sequence);
            RunUntilIdle(manager);
            Assert.False(manager.Animating);
            Assert.Equal(200, target.Width);
        }

        [Fact]
        public void EmptySequenceAndInstantPropertyCompleteAtOnce()
        {
            Target target = new Target { Width = 5 };
            AnimationManager manager = new AnimationManager();
            manager.Add(new AnimationSequence());
            manager.Add(new PropertyAnimation("Width", target, 42));
            // A sequence whose last child completes in Begin ends that child once.
            Target inSequence = new Target();
            manager.Add(new AnimationSequence(new PropertyAnimation("Width", inSequence, 42)));
            RunUntilIdle(manager);
            Assert.False(manager.Animating);
            Assert.Equal(42, target.Width);
            Assert.Equal(1, inSequence.Sets);
        }

        [Fact]
        public void InterpolatorsBlendByAmount()
        {
            Assert.Equal(50, new IntegerAnimator().ComputeValue(0, 200, 0.25f));
            Assert.Equal(15.0, (double)new DoubleAnimator().ComputeValue(10.0, 30.0, 0.25f), 3);
            System.Drawing.Color mid = (System.Drawing.Color)new ColorAnimator().ComputeValue(System.Drawing.Color.FromArgb(0, 0, 0), System.Drawing.Color.FromArgb(200, 100, 40), 0.5f);
            Assert.Equal(System.Drawing.Color.FromArgb(100, 50, 20).ToArgb(), mid.ToArgb());
        }
    }
}
