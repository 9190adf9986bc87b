using System.Drawing;
using System.Drawing.Drawing2D;

namespace AlraVia.GUI.Utilities
{
    internal static class RectangleExtensions
    {
        /// <summary>
        /// The rounded outline of the rectangle, with only the corners in the mask rounded.
        /// </summary>
        internal static GraphicsPath ToRoundedRect(this Rectangle rect, int radius, GraphicUtils.Corners corners)
        {
            return GraphicUtils.drawRoundRectangle(rect, radius, corners);
        }
    }
}
