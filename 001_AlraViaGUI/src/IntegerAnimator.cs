/*
 * Linearly interpolates between two values converted to Int32, returning 0 when conversion fails.
 */
using System;

namespace AlraVia.GUI
{
	public class IntegerAnimator : IAnimator
	{
		public object ComputeValue(object startValue, object endValue, float amount)
		{
			try
			{
				int start = Convert.ToInt32(startValue);
				int end = Convert.ToInt32(endValue);
				int amountFixed;

				// saturate the amount to [0.0, 1.0]
				// convert it to 16.16 fixed float.
				amountFixed = (int)MathHelper.ClampAndRound(65536.0f * amount, 0.0f, 65536.0f);

				// The shift floors: 0 to 3 at 0.5 gives 98304>>16 = 1, and 3 to 0 gives 3 +
				// (-98304>>16) = 1.
				return start + (((end - start) * amountFixed) >> 16);
			}
			catch
			{
				return 0;
			}
		}
	}
}
