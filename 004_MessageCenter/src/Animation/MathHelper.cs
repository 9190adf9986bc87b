/*
 * Clamps a float into a range and rounds it, mapping NaN to 0 and each infinity to the nearer
 * bound.
 */
using System;

namespace MessageCenter.Animation
{
    internal static class MathHelper
    {
        internal static double ClampAndRound(float value, float min, float max)
        {
            if (float.IsNaN(value))
            {
                return 0;
            }

            if (float.IsInfinity(value))
            {
                if (float.IsNegativeInfinity(value))
                    return min;
                else
                    return max;
            }

            if (value < min)
                return min;

            if (value > max)
                return max;

            // Math.Round on a double rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
            return Math.Round(value);
        }
    }
}
