/*
 * Interpolates between two integers using 16.16 fixed-point arithmetic.
 */
using System;

namespace MessageCenter.Animation
{
    internal class IntegerAnimator : IAnimator
    {

        public object ComputeValue(object startValue, object endValue, float amount)
        {
            try
            {
                int val1 = Convert.ToInt32(startValue);
                int val2 = Convert.ToInt32(endValue);
                int t = (int)MathHelper.ClampAndRound(65536 * amount, 0, 65536);
                // Shifting right by 16 divides by 65536. For example, 0 to 100 at t=32768 gives
                // 3276800>>16 = 50.
                return val1 + ((val2 - val1) * t >> 16);
            }
            catch
            {
                return 0;
            }
        }
    }
}
