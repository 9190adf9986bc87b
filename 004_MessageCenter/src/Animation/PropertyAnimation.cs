/*
 * Animates a public property of any object by reflection, following the same Begin, Pulse and End
 * sequence as the form variant but without checking the target's state. Begin captures the current
 * value as the start, Pulse writes a value interpolated for the elapsed fraction of the duration,
 * and End writes the converted end value. Failures in the getter or setter complete the animation
 * instead of propagating.
 */
using System;
using System.Reflection;

namespace MessageCenter.Animation
{
    internal class PropertyAnimation : Animation
    {

        protected object instance;
        protected object startValue;
        protected object endValue;
        protected string propertyName;
        protected PropertyInfo propertyInfo;
        protected IAnimator animator;
        protected TimeSpan duration;

        /// <summary>
        /// This is the instant form: with no animator and zero duration, Begin completes
        /// immediately and only End assigns the value.
        /// </summary>
        public PropertyAnimation(string propertyName, object instance, object endValue)
            : this(propertyName, instance, endValue, TimeSpan.Zero, null)
        {
        }

        public PropertyAnimation(string propertyName, object instance, object endValue, TimeSpan duration, IAnimator animator)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            this.propertyName = propertyName;
            this.instance = instance;

            this.propertyInfo = instance.GetType().GetProperty(propertyName);
            // Converting once up front lets End assign the value with no further conversion.
            this.endValue = Convert.ChangeType(endValue, this.propertyInfo.PropertyType);

            this.animator = animator;
            this.duration = duration;
        }

        public override void Begin()
        {
            if (animator == null || duration == TimeSpan.Zero)
            {
                IsComplete = true;
                return;
            }

            try
            {
                startValue = this.propertyInfo.GetValue(this.instance, null);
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
            // Reaching the duration completes the animation without writing a value, leaving the
            // exact end value for End to set.
            if (elapsed >= duration)
            {
                IsComplete = true;
                return;
            }

            // For example, 3 s elapsed of 4 s passes 0.75 to the animator.
            float amount = (float)elapsed.Ticks / (float)duration.Ticks;
            object value = animator.ComputeValue(this.startValue, this.endValue, amount);
            value = Convert.ChangeType(value, propertyInfo.PropertyType);

            try
            {
                this.propertyInfo.SetValue(this.instance, value, null);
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
            // End writes the end value even when Begin or Pulse completed early, so an instant or
            // interrupted animation still lands on its end value. Errors from the setter are
            // ignored.
            try
            {
                this.propertyInfo.SetValue(this.instance, this.endValue, null);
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
