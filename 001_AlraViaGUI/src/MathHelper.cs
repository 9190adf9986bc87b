/*
 * Clamps a float into [min, max] and rounds it, producing the animators' fixed-point amounts.
 */
using System;

namespace AlraVia.GUI
{
	internal static class MathHelper
	{
		internal static double ClampAndRound(float value, float min, float max)
		{
			// NaN maps to 0, not to min.
			if (float.IsNaN(value))
				return 0;

			if (float.IsInfinity(value))
			{
				if (float.IsNegativeInfinity(value))
					return min;

				return max;
			}

			if (value < min)
				return min;

			if (value > max)
				return max;

			// Midpoints round to even, so 2.5 becomes 2.
			return Math.Round(value);
		}
	}
}
