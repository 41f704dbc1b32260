/*
 * Overlap measures for System.Drawing rectangles. Rectangle.Intersect yields an empty rectangle
 * when the two do not overlap, so every ratio below is then 0.
 */
using System.Drawing;

namespace UiPath.Core.Activities.Anchor2.Helpers
{
    public static class RectangleExtensions
    {
        private const double MaxAreaIntersection = 0.9;

        public static double IntersectionOverUnion(this Rectangle first, Rectangle other)
        {
            double area = Area(Rectangle.Intersect(first, other));
            // Example: two 10x10 boxes sharing a 5x10 strip give 50 / (100 + 100 - 50) = 0.33. Two
            // zero-area boxes give NaN.
            return area / (Area(first) + Area(other) - area);
        }

        public static bool Contains(this Rectangle r, Rectangle other, double percentage)
        {
            // Measures how much of other lies inside r. When other has zero area the ratio is NaN,
            // and the test is false.
            return Area(Rectangle.Intersect(r, other)) / Area(other) >= percentage;
        }

        public static double IntersectionOverSmallestArea(this Rectangle r, Rectangle other)
        {
            double areaIntersection = Area(Rectangle.Intersect(r, other));
            double minArea = System.Math.Min(Area(r), Area(other));
            // Example: a 4x4 box inside a 10x10 box gives 16 / 16 = 1, even though it covers
            // little of the larger box.
            return areaIntersection / minArea;
        }

        /// <summary>
        /// With the default 0.9, the overlap must cover at least 90% of the smaller rectangle.
        /// </summary>
        public static bool Overlaps(this Rectangle r, Rectangle other, double percentage = MaxAreaIntersection)
        {
            return r.IntersectionOverSmallestArea(other) >= percentage;
        }

        public static double Area(this Rectangle r)
        {
            return r.Width * r.Height;
        }

        public static Point Center(this Rectangle r)
        {
            // Integer division truncates, so a width of 5 at Left 0 gives a center X of 2.
            return new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
        }
    }
}
