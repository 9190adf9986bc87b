/*
 * Linearly interpolates between two values converted to double, returning boxed int 0 when
 * conversion fails.
 */
using System;

namespace AlraVia.GUI
{
	public class DoubleAnimator : IAnimator
	{
		public object ComputeValue(object startValue, object endValue, float amount)
		{
			try
			{
				double start = Convert.ToDouble(startValue);
				double end = Convert.ToDouble(endValue);
				int amountFixed;

				// saturate the amount to [0.0, 1.0]
				// convert it to 16.16 fixed float.
				amountFixed = (int)MathHelper.ClampAndRound(65536.0f * amount, 0.0f, 65536.0f);

				// Dividing by 65536.0 keeps the fraction, e.g. 0 to 10 at 0.5 gives 5.0.
				return start + ((end - start) * amountFixed / 65536.0);
			}
			catch
			{
				return 0;
			}
		}
	}
}
