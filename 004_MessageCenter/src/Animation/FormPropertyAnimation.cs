/*
 * Animates a public property of a Form by reflection. Begin reads the start value, each Pulse sets
 * a value interpolated for the elapsed share of the duration, and End writes the final value. If
 * the form is disposed, disposing or hidden, the animation is marked complete, and End then skips
 * the final write. With a zero duration or no animator, Begin completes at once, so only End
 * applies the value.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace MessageCenter.Animation
{
    internal class FormPropertyAnimation : Animation
    {

        protected System.Windows.Forms.Form form;
        protected object startValue;
        protected object endValue;
        protected string propertyName;
        protected PropertyInfo propertyInfo;
        protected IAnimator animator;
        protected TimeSpan duration;

        /// <summary>
        /// This is the instant variant: with zero duration and no animator, Begin completes
        /// immediately and End just assigns the value.
        /// </summary>
        public FormPropertyAnimation(string propertyName, Form form, object endValue)
            : this(propertyName, form, endValue, TimeSpan.Zero, null)
        {
        }

        /// <summary>
        /// The overload picks the animator: double end values interpolate with DoubleAnimator, and
        /// int end values with IntegerAnimator.
        /// </summary>
        public FormPropertyAnimation(string propertyName, Form form, double endValue, TimeSpan duration)
            : this(propertyName, form, endValue, duration, new DoubleAnimator())
        {
        }

        public FormPropertyAnimation(string propertyName, Form form, int endValue, TimeSpan duration)
            : this(propertyName, form, endValue, duration, new IntegerAnimator())
        {
        }

        public FormPropertyAnimation(string propertyName, Form form, object endValue, TimeSpan duration, IAnimator animator)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            if (form == null)
            {
                throw new ArgumentNullException("form");
            }

            this.propertyName = propertyName;
            this.form = form;

            this.propertyInfo = form.GetType().GetProperty(propertyName);
            // The end value is converted to the property's type once here, so End can assign it
            // directly.
            this.endValue = Convert.ChangeType(endValue, this.propertyInfo.PropertyType);

            this.animator = animator;
            this.duration = duration;
        }

        /// <summary>
        /// A hidden form counts as aborted, so the animation stops and skips its final assignment,
        /// not only when the form is disposed.
        /// </summary>
        private bool shouldAbort()
        {
            return this.form == null ||
                this.form.IsDisposed ||
                this.form.Disposing ||
                !this.form.Visible;
        }

        public override void Begin()
        {
            if (this.shouldAbort() || this.animator == null || this.duration == TimeSpan.Zero)
            {
                IsComplete = true;
                return;
            }

            try
            {
                // Reflection wraps exceptions from the property getter in
                // TargetInvocationException, and both catches just mark the animation complete.
                startValue = this.propertyInfo.GetValue(this.form, null);
            }
            catch (ObjectDisposedException)
            {
                IsComplete = true;
            }
            catch (TargetInvocationException)
            {
                IsComplete = true;
            }
        }

        public override void Pulse(TimeSpan elapsed)
        {
            if (this.shouldAbort() || elapsed >= duration)
            {
                IsComplete = true;
                return;
            }

            // This is the fraction of the duration elapsed, so 250 ms of 1 s gives 0.25. The
            // earlier return keeps it below 1.
            float amount = (float)elapsed.Ticks / (float)duration.Ticks;
            object value = this.animator.ComputeValue(this.startValue, this.endValue, amount);
            // Animators return boxed double or int values, which must be converted back to the
            // property's exact type before SetValue.
            value = Convert.ChangeType(value, propertyInfo.PropertyType);

            try
            {
                this.propertyInfo.SetValue(this.form, value, null);
            }
            catch (ObjectDisposedException)
            {
                IsComplete = true;
            }
            catch (TargetInvocationException)
            {
                IsComplete = true;
            }
        }

        public override void End()
        {
            // When the form is gone or hidden, no final value is written.
            if (this.shouldAbort())
            {
                return;
            }

            try
            {
                this.propertyInfo.SetValue(this.form, this.endValue, null);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (TargetInvocationException)
            {
            }
        }
    }
}
