/*
 * Linearly blends two Colors channel by channel in 16.16 fixed point; the result is always fully
 * opaque, since alpha is not carried over.
 */
using System.Drawing;

namespace AlraVia.GUI
{
	public class ColorAnimator : IAnimator
	{
		public object ComputeValue(object startValue, object endValue, float amount)
		{
			try
			{
				Color start = (Color) startValue;
				Color end = (Color)endValue;

				int r1 = start.R;
				int g1 = start.G;
				int b1 = start.B;
				int r2 = end.R;
				int g2 = end.G;
				int b2 = end.B;

				// convert to 16.16 fixed floats, saturate the amount to [0, 65536]
				int a2 = (int)MathHelper.ClampAndRound(65536.0f * amount, 0.0f, 65536.0f);

				// Example: r1 0, r2 255, amount 0.5 gives a2 32768, so red is 0 + (255*32768 >>
				// 16) = 127.
				int red = r1 + ((r2 - r1) * a2 >> 16);
				int green = g1 + ((g2 - g1) * a2 >> 16);
				int blue = b1 + ((b2 - b1) * a2 >> 16);

				return Color.FromArgb(red, green, blue);
			}
			catch
			{
				return Color.FromArgb(10, 10, 10);
			}
		}
	}
}
