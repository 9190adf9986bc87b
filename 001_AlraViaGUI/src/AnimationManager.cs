/*
 * Runs animations on a Windows Forms timer that fires every 50 ms by default. Add stamps the start
 * time and calls Begin. An animation already complete after Begin is ended at once; otherwise it
 * joins the active list. Each tick pulses every active animation with the time since its own
 * start, and those that finished or threw are dropped after the loop. Remove and Clear end
 * animations early.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace AlraVia.GUI
{
    public class AnimationManager :
    Component
    {
        protected System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds only animations whose Begin left IsComplete false; they leave through a tick,
        /// Remove or Clear.
        /// </summary>
        protected List<Animation> activeAnimations;
        protected System.Windows.Forms.Timer timer1;

        public AnimationManager() :
        base()
        {
            this.InitializeComponent();
            this.activeAnimations = new List<Animation>();
        }

        public AnimationManager(
        System.ComponentModel.IContainer container) :
        base()
        {
            // Registering with the container lets the container dispose this component when it is
            // disposed itself.
            container.Add(this);
            this.InitializeComponent();
            this.activeAnimations = new List<Animation>();
        }

        protected override void Dispose(
        bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                    if (this.timer1 != null)
                    {
                        System.EventHandler eventHandler;
                        eventHandler = this.timer1_Tick;
                        this.timer1.Tick -= eventHandler;
                        this.timer1.Dispose();
                    }
                }
                catch { }
            }

            base.Dispose(disposing);
        }

        protected virtual void InitializeComponent()
        {
            try
            {
                this.components = new System.ComponentModel.Container();
                this.timer1 = new System.Windows.Forms.Timer(this.components);
                this.timer1.Enabled = true;
                this.timer1.Tick +=
                new System.EventHandler(this.timer1_Tick);
                this.timer1.Interval = 50;
            }
            catch { }
        }

        [System.ComponentModel.DefaultValue(50)]
        public int PulseInterval
        {
            get { return this.timer1.Interval; }
            set { this.timer1.Interval = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public bool Animating { get { return this.activeAnimations.Count > 0; } }

        public void Add(
        Animation animation)
        {
            try
            {
                if (animation == null) { throw new System.ArgumentNullException(); }
                // Stamped before Begin so elapsed time counts from here; at the default 50 ms
                // interval the first pulse sees about 50 ms.
                animation.StartTime = DateTime.Now;

                animation.Begin();

                // An animation that finishes inside Begin never enters the list, so it gets no
                // Pulse calls.
                if (animation.IsComplete)
                {
                    animation.End();
                }
                else
                {
                    this.activeAnimations.Add(animation);
                }
            }
            catch { throw; }
        }

        public void Remove(
        Animation animation)
        {
            try
            {
                if (animation == null) { throw new System.ArgumentNullException(); }

                // Only an active animation gets End here; one that already finished or was never
                // added is left alone.
                if (this.activeAnimations.Contains(animation))
                {
                    this.activeAnimations.Remove(animation);
                    animation.End();
                }
            }
            catch { }
        }

        public void Clear()
        {
            try
            {
                foreach (Animation a in this.activeAnimations)
                {
                    a.End();
                }
                this.activeAnimations.Clear();
            }
            catch { }
        }

        private void timer1_Tick(
        object sender, System.EventArgs e)
        {
            try
            {
                if (this.activeAnimations.Count > 0)
                {
                    List<Animation> completed = null;
                    foreach (Animation an in this.activeAnimations)
                    {
                        try
                        {
                            // Elapsed time is measured from each animation's own start, not
                            // between ticks: one added 120 ms before this tick gets about 120 ms.
                            TimeSpan elapsed = DateTime.Now - an.StartTime;
                            an.Pulse(elapsed);
                            if (an.IsComplete)
                            {
                                an.End();
                                if (completed == null)
                                {
                                    completed = new List<Animation>();
                                }
                                completed.Add(an);
                            }
                        }
                        catch
                        {
                            // Reached when Pulse or End throws: the animation is dropped without
                            // another End call, and the loop goes on to the rest.
                            if (completed == null)
                            {
                                completed = new List<Animation>();
                            }
                            completed.Add(an);
                        }
                    }
                    // Removal waits until after the foreach because changing a List<T> while
                    // enumerating it throws InvalidOperationException.
                    if (completed != null)
                    {
                        foreach (Animation comp in completed)
                        {
                            this.activeAnimations.Remove(comp);
                        }
                    }
                }
            }
            catch { }
        }
    }
}
