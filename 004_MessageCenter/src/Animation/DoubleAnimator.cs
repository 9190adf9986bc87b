/*
 * Linearly interpolates between two values converted to double, for use by property animations.
 */
using System;

namespace MessageCenter.Animation
{
    internal class DoubleAnimator : IAnimator
    {

        public object ComputeValue(object startValue, object endValue, float amount)
        {
            try
            {
                double val1 = Convert.ToDouble(startValue);
                double val2 = Convert.ToDouble(endValue);
                // The amount is scaled to 0..65536 and clamped. For example, 0.5 gives t=32768, so
                // 10 to 20 yields 15.
                int t = (int)MathHelper.ClampAndRound(65536f * amount, 0, 65536f);
                return val1 + (val2 - val1) * t / 65536d;
            }
            catch
            {
                return 0;
            }
        }
    }
}
