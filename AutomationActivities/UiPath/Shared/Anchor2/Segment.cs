using System;
using System.Drawing;

namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// A straight line between two points, such as from a target's center to its anchor's.
    /// </summary>
    public class Segment
    {
        public Segment(Point start, Point end)
        {
            Start = start;
            End = end;
        }

        public Point Start { get; }

        public Point End { get; }

        /// <summary>
        /// Whether the line passes through the rectangle: an end lies inside it, or the line crosses
        /// one of its sides.
        /// </summary>
        public bool Intersects(Rectangle rectangle)
        {
            if (rectangle.Contains(Start) || rectangle.Contains(End))
            {
                return true;
            }

            var topLeft = new Point(rectangle.Left, rectangle.Top);
            var topRight = new Point(rectangle.Right, rectangle.Top);
            var bottomLeft = new Point(rectangle.Left, rectangle.Bottom);
            var bottomRight = new Point(rectangle.Right, rectangle.Bottom);
            return Crosses(topLeft, topRight) || Crosses(topRight, bottomRight)
                || Crosses(bottomRight, bottomLeft) || Crosses(bottomLeft, topLeft);
        }

        private bool Crosses(Point a, Point b)
        {
            var d1 = Direction(a, b, Start);
            var d2 = Direction(a, b, End);
            var d3 = Direction(Start, End, a);
            var d4 = Direction(Start, End, b);
            return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0))
                || (d1 == 0 && OnSegment(a, b, Start)) || (d2 == 0 && OnSegment(a, b, End))
                || (d3 == 0 && OnSegment(Start, End, a)) || (d4 == 0 && OnSegment(Start, End, b));
        }

        private static long Direction(Point a, Point b, Point c) =>
            (long)(b.X - a.X) * (c.Y - a.Y) - (long)(b.Y - a.Y) * (c.X - a.X);

        private static bool OnSegment(Point a, Point b, Point c) =>
            Math.Min(a.X, b.X) <= c.X && c.X <= Math.Max(a.X, b.X) && Math.Min(a.Y, b.Y) <= c.Y && c.Y <= Math.Max(a.Y, b.Y);
    }
}
