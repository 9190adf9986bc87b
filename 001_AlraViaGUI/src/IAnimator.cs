namespace AlraVia.GUI
{
    /// <summary>
    /// Blends between two values of one type; amount runs from 0 to 1 and the caller converts the
    /// result to the property's type.
    /// </summary>
    public interface IAnimator
    {
        object ComputeValue(object startValue, object endValue, float amount);
    }
}
