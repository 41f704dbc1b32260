using System.Drawing;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class RectangleExtensions
    {
        /// <summary>
        /// The rectangle moved by the offset.
        /// </summary>
        public static Rectangle OffsetWith(this Rectangle rectangle, Point offset)
        {
            return new Rectangle(rectangle.X + offset.X, rectangle.Y + offset.Y, rectangle.Width, rectangle.Height);
        }

        /// <summary>
        /// The point on the other side of the origin, to move by it backwards.
        /// </summary>
        public static Point Minus(this Point point) => new Point(-point.X, -point.Y);

        /// <summary>
        /// The region relative to the area's top-left corner.
        /// </summary>
        public static RectangleF Minus(this RectangleF region, RectangleF area) => new RectangleF(region.X - area.X, region.Y - area.Y, region.Width, region.Height);

        /// <summary>
        /// The Right and Bottom edges lie one pixel past the last covered pixel. For example,
        /// Rectangle(10,10,5,5) has TopRight (15,10).
        /// </summary>
        public static Point TopLeft(this Rectangle rect) => new Point(rect.Left, rect.Top);

        public static Point TopRight(this Rectangle rect) => new Point(rect.Right, rect.Top);

        public static Point BottomLeft(this Rectangle rect) => new Point(rect.Left, rect.Bottom);

        public static Point BottomRight(this Rectangle rect) => new Point(rect.Right, rect.Bottom);

        /// <summary>
        /// The product is computed as int before it is widened, so very large rectangles can
        /// overflow.
        /// </summary>
        public static double Area(this Rectangle rectangle) => rectangle.Width * rectangle.Height;

        /// <summary>
        /// Whether the area is missing, or narrower or lower than the given size.
        /// </summary>
        public static bool IsWHSmallerThan(this Rectangle? rectangle, int size) =>
            rectangle is not { } area || area.Width < size || area.Height < size;

        /// <summary>The area that the two rectangles share; 0 when they do not meet.</summary>
        public static double IntersectionArea(this Rectangle rectangle, Rectangle other) =>
            Rectangle.Intersect(rectangle, other).Area();

        /// <summary>
        /// At least the given share of the rectangle lies inside the other one; an empty rectangle
        /// overlaps nothing.
        /// </summary>
        public static bool Overlaps(this Rectangle rectangle, Rectangle other, double ratio)
        {
            var area = rectangle.Area();
            return area > 0 && Rectangle.Intersect(rectangle, other).Area() / area >= ratio;
        }

        /// <summary>
        /// The two overlap on at least the given share of the area that they cover together.
        /// </summary>
        public static bool IsSimilar(this Rectangle rectangle, Rectangle other, double threshold = 0.9)
        {
            var union = rectangle.Area() + other.Area() - Rectangle.Intersect(rectangle, other).Area();
            return union > 0 ? Rectangle.Intersect(rectangle, other).Area() / union >= threshold : rectangle == other;
        }

        /// <summary>
        /// The width to height ratios of the two differ by at most the given share of the larger
        /// one; a rectangle without height only matches one of the same size.
        /// </summary>
        public static bool AreSameProportion(this Rectangle rectangle, Rectangle other, double tolerance)
        {
            if (rectangle.Height == 0 || other.Height == 0)
            {
                return rectangle.Size == other.Size;
            }
            var ratio = (double)rectangle.Width / rectangle.Height;
            var otherRatio = (double)other.Width / other.Height;
            return Math.Abs(ratio - otherRatio) <= tolerance * Math.Max(ratio, otherRatio);
        }
    }
}
