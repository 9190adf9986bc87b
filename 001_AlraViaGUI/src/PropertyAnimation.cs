/*
 * Drives a named property of an object toward a target value through reflection and an IAnimator:
 * Begin captures the current value as the start, each Pulse writes an interpolated value for the
 * elapsed time, and End assigns the target. Without an animator or with a zero duration, Begin
 * marks the animation complete at once.
 */
using System;
using System.Reflection;

namespace AlraVia.GUI
{
	public class PropertyAnimation : Animation
	{
		protected object instance;
		protected object startValue;
		protected object endValue;
		protected string propertyName;
		protected PropertyInfo propertyInfo;
		protected IAnimator animator;
		protected TimeSpan duration;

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
			// The target is converted to the property's type once here, so End can assign it
			// directly.
			this.endValue = Convert.ChangeType(endValue, this.propertyInfo.PropertyType);
			this.animator = animator;
			this.duration = duration;
		}

		public override void Begin()
		{
			try
			{
				if (animator == null)
				{
					IsComplete = true;
				}
				else
				{
					if (duration == TimeSpan.Zero)
					{
						IsComplete = true;
					}
					else
					{
						startValue = propertyInfo.GetValue(instance, null);
					}
				}
			}
			catch {}
		}

		public override void Pulse(TimeSpan elapsed)
		{
			try
			{
				float amount;
				object value;

				// Once elapsed reaches the duration, Pulse only flags completion; End writes the
				// final value.
				if (elapsed >= duration)
				{
					IsComplete = true;
					return;
				}
				else
				{
					// Example: 250 ms elapsed of a 1 s duration gives an amount of 0.25.
					amount = (float)elapsed.Ticks / (float)duration.Ticks;

					value = animator.ComputeValue(startValue, endValue, amount);
				}

				// Animator results are converted to the property's type, e.g. an IntegerAnimator
				// int for a double property.
				value = Convert.ChangeType(value, propertyInfo.PropertyType);

				propertyInfo.SetValue(instance, value, null);
			}
			catch {}
		}

		public override void End()
		{
			propertyInfo.SetValue(instance, endValue, null);
		}
	}
}
