/*
 * Contract for computing an interpolated value at a fraction between two endpoints.
 */
namespace MessageCenter.Animation
{
    internal interface IAnimator
    {
        object ComputeValue(object startValue, object endValue, float amount);
    }
}
