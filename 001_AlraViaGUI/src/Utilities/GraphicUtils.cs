/*
 * Provides static GDI+ helpers for drawing: outlines of rectangles with chosen rounded corners,
 * faded copies of images, conversion between images and base64 text, a small fixed-size icon
 * canvas, and percentage-based colour shifts. The helpers share no state, so they can be called in
 * any order. Each one catches its own exceptions and returns a fallback instead of throwing: the
 * path built so far, null, an empty string or the unchanged input colour. GetRoundedRect and
 * CreateRoundedCornersRectangle both just return the result of drawRoundRectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;

namespace AlraVia.GUI.Utilities
{
    internal sealed class GraphicUtils
    {
        /// <summary>
        /// Each corner is its own bit, so corners combine with the | operator; All (15) is the four
        /// corner bits together.
        /// </summary>
        [Flags]
        internal enum Corners
        {
            None = 0,
            TopLeft = 1,
            TopRight = 2,
            BottomLeft = 4,
            BottomRight = 8,
            All = 15,
            // The names other screens give the same corners.
            LeftTopLeft = TopLeft,
            RightTopRight = TopRight,
            LeftBottomLeft = BottomLeft,
            RightBottomRight = BottomRight
        }

        // The rounded outline under the names other screens call it by.
        internal static GraphicsPath GetRoundedRect(Rectangle r, int radius, GraphicUtils.Corners corners) { return drawRoundRectangle(r, radius, corners); }
        internal static GraphicsPath CreateRoundedCornersRectangle(Rectangle r, int radius, GraphicUtils.Corners corners) { return drawRoundRectangle(r, radius, corners); }

        /// <summary>Adds the rounded outline to the path, so a fill of both leaves only the corners.</summary>
        internal static void SetRoundedCorners(GraphicsPath path, GraphicsPath rounded, bool isInner) { path.AddPath(rounded, true); }

        internal static GraphicsPath drawRoundRectangle(Rectangle r, int radius, GraphicUtils.Corners corners)
        {
            // The path is created outside the try, so a failure part-way still returns whatever
            // figure was added before the exception.
            GraphicsPath graphicsPath = new GraphicsPath();
            try
            {
                if (radius == 0)
                {
                    // Width and height are shortened by one so that a one-pixel pen stroke along
                    // the right and bottom edges stays inside the pixels of r.
                    graphicsPath.AddRectangle(new Rectangle(r.Left, r.Top, r.Width - 1, r.Height - 1));
                    graphicsPath.CloseFigure();
                    return graphicsPath;
                }
                // This is the same one-pixel shrink as the square case, done before clamping so
                // the clamp uses the drawable size.
                r.Width--;
                r.Height--;
                // The radius is clamped to the smaller side. For a 10x40 rectangle with radius 20,
                // width becomes 9 and radius becomes 9.
                if (radius > r.Width)
                {
                    radius = r.Width;
                }
                if (radius > r.Height)
                {
                    radius = r.Height;
                }
                if (radius <= 0)
                {
                    graphicsPath.AddRectangle(r);
                }
                else if ((corners & GraphicUtils.Corners.TopLeft) == GraphicUtils.Corners.TopLeft)
                {
                    // AddArc takes a bounding box, so each corner arc is a quarter of a
                    // radius-by-radius ellipse. The angles go clockwise from 180 degrees at the
                    // top-left, around to 90 degrees at the bottom-left.
                    graphicsPath.AddArc(r.Left, r.Top, radius, radius, 180f, 90f);
                }
                else
                {
                    // A zero-length line adds the square corner as a point, so the next segment
                    // joins at the sharp corner.
                    graphicsPath.AddLine(r.Left, r.Top, r.Left, r.Top);
                }
                if ((corners & GraphicUtils.Corners.TopRight) == GraphicUtils.Corners.TopRight)
                {
                    graphicsPath.AddArc(r.Right - radius, r.Top, radius, radius, 270f, 90f);
                }
                else
                {
                    graphicsPath.AddLine(r.Right, r.Top, r.Right, r.Top);
                }
                if ((corners & GraphicUtils.Corners.BottomRight) == GraphicUtils.Corners.BottomRight)
                {
                    graphicsPath.AddArc(r.Right - radius, r.Bottom - radius, radius, radius, 0f, 90f);
                }
                else
                {
                    graphicsPath.AddLine(r.Right, r.Bottom, r.Right, r.Bottom);
                }
                if ((corners & GraphicUtils.Corners.BottomLeft) == GraphicUtils.Corners.BottomLeft)
                {
                    graphicsPath.AddArc(r.Left, r.Bottom - radius, radius, radius, 90f, 90f);
                }
                else
                {
                    graphicsPath.AddLine(r.Left, r.Bottom, r.Left, r.Bottom);
                }
                // Closing the figure adds the left edge from the bottom-left corner back up to the
                // top-left start.
                graphicsPath.CloseFigure();
            }
            catch
            {
            }
            return graphicsPath;
        }

        internal static Bitmap SetImageOpacity(Image image, float opacity)
        {
            try
            {
                Bitmap bitmap = new Bitmap(image.Width, image.Height);
                Graphics graphics = Graphics.FromImage(bitmap);
                try
                {
                    ColorMatrix colorMatrix = new ColorMatrix();
                    // Matrix33 scales each pixel's alpha, so an opacity of 0.5 turns alpha 255
                    // into about 128 and leaves the colour channels alone.
                    colorMatrix.Matrix33 = opacity;
                    using (ImageAttributes imageAttributes = new ImageAttributes())
                    {
                        imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                        // The destination rectangle matches the source size, so the image is
                        // copied one-to-one with only its alpha changed.
                        graphics.DrawImage(image, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
                    }
                }
                finally
                {
                    if (graphics != null)
                    {
                        ((IDisposable)graphics).Dispose();
                    }
                }
                return bitmap;
            }
            catch
            {
                // Returns null on any failure, for example a null image, so callers must check the
                // result.
                return null;
            }
        }

        internal static string convertImageToBase64(Image image, ImageFormat format)
        {
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // The format decides the bytes, so encoding the same image as PNG or as JPEG
                    // gives different base64 text.
                    image.Save(memoryStream, format);
                    byte[] inArray = memoryStream.ToArray();
                    string result = Convert.ToBase64String(inArray);
                    memoryStream.Close();
                    return result;
                }
            }
            catch
            {
                // On failure the result is an empty string, not null.
                return "";
            }
        }

        internal static Image convertBase64ToImage(string base64String)
        {
            try
            {
                byte[] array = Convert.FromBase64String(base64String);
                MemoryStream memoryStream = new MemoryStream(array, 0, array.Length);
                {
                    memoryStream.Write(array, 0, array.Length);
                    // Image.FromStream needs its stream to stay open for as long as the image is
                    // used, so this stream is left open for the image. Returns null when the text is
                    // not valid base64 or not an image.
                    return Image.FromStream(memoryStream, true);
                }
            }
            catch
            {
                return null;
            }
        }

        internal static Bitmap setImageCenter(Image image)
        {
            try
            {
                // The canvas is always 28x28 whatever the input size. The image is scaled to 16x16
                // at (4, 6), which leaves 4 pixels on the left, 8 on the right and 6 above and
                // below.
                Bitmap bitmap = new Bitmap(28, 28);
                Graphics graphics = Graphics.FromImage(bitmap);
                try
                {
                    graphics.DrawImage(image, new Rectangle(4, 6, 16, 16));
                }
                finally
                {
                    if (graphics != null)
                    {
                        ((IDisposable)graphics).Dispose();
                    }
                }
                return bitmap;
            }
            catch
            {
                return null;
            }
        }

        internal static Color darkenColor(Color colorIn, int percent)
        {
            Color result;
            try
            {
                // A percent outside 0 to 100 returns the colour unchanged, so no channel can go
                // below zero.
                if (percent < 0 || percent > 100)
                {
                    result = colorIn;
                }
                else
                {
                    // Each channel loses that share of its own value, truncated. Red 200 at 25
                    // percent loses 50 and becomes 150, and 0 stays 0.
                    int red = colorIn.R - (int)(colorIn.R / 100f * percent);
                    int green = colorIn.G - (int)(colorIn.G / 100f * percent);
                    int blue = colorIn.B - (int)(colorIn.B / 100f * percent);
                    // Alpha is carried over, so only the visible shade changes.
                    result = Color.FromArgb(colorIn.A, red, green, blue);
                }
            }
            catch
            {
                result = colorIn;
            }
            return result;
        }

        internal static Color lightenColor(Color colorIn, int percent)
        {
            Color result;
            try
            {
                if (percent < 0 || percent > 100)
                {
                    result = colorIn;
                }
                else
                {
                    // Each channel moves that share of the way toward 255. Red 55 at 50 percent
                    // gains (255 − 55) / 100 × 50 = 100 and becomes 155, and 100 percent gives
                    // white.
                    int red = colorIn.R + (int)((255f - colorIn.R) / 100f * percent);
                    int green = colorIn.G + (int)((255f - colorIn.G) / 100f * percent);
                    int blue = colorIn.B + (int)((255f - colorIn.B) / 100f * percent);
                    result = Color.FromArgb(colorIn.A, red, green, blue);
                }
            }
            catch
            {
                result = colorIn;
            }
            return result;
        }
    }
}
