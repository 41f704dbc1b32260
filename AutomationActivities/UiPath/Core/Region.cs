using System;
using System.Drawing;

namespace UiPath.Core
{
    /// <summary>
    /// An area of the screen or of an image, in pixels: where an element lies, its clipping region,
    /// or the point at which it was selected (an area of no size).
    /// </summary>
    public class Region
    {
        public Region()
        {
        }

        public Region(Rectangle rectangle)
        {
            Rectangle = rectangle;
        }

        public Region(int x, int y, int width, int height)
            : this(new Rectangle(x, y, width, height))
        {
        }

        public Rectangle Rectangle { get; set; }

        public int X => Rectangle.X;

        public int Y => Rectangle.Y;

        public int Width => Rectangle.Width;

        public int Height => Rectangle.Height;

        /// <summary>
        /// The region as it would be on a display of scale 1: every value divided by the scale
        /// factor, rounded. A scale factor that is not positive leaves the values as they are.
        /// </summary>
        public Region PhysicalToNormalized(double scaleFactor)
        {
            if (scaleFactor <= 0)
            {
                return new Region(Rectangle);
            }

            return new Region(
                (int)Math.Round(X / scaleFactor),
                (int)Math.Round(Y / scaleFactor),
                (int)Math.Round(Width / scaleFactor),
                (int)Math.Round(Height / scaleFactor));
        }

        public static implicit operator Rectangle(Region region) => region?.Rectangle ?? Rectangle.Empty;

        public override string ToString() => $"{X}, {Y}, {Width}, {Height}";
    }
}
