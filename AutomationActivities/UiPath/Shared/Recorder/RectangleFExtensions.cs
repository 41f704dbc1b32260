using System;
using System.Drawing;

namespace UiPath.Shared.Recorder
{
    /// <summary>
    /// Areas around points and the overlap of screen areas, as the selection providers measure them.
    /// </summary>
    internal static class RectangleFExtensions
    {
        /// <summary>An area of the given size whose top-left corner is the point.</summary>
        public static RectangleF ToRectangleF(this Point point, float width, float height) => new RectangleF(point.X, point.Y, width, height);

        /// <summary>The area from the point, its top-left corner, to the other, its bottom-right.</summary>
        public static Rectangle RectangleTo(this Point topLeft, Point bottomRight) => Rectangle.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);

        /// <summary>
        /// The two areas share at least the given part of the smaller one; empty areas overlap
        /// nothing.
        /// </summary>
        public static bool Overlaps(this RectangleF area, RectangleF other, double ratio)
        {
            var smallest = Math.Min(area.Width * area.Height, other.Width * other.Height);
            if (smallest <= 0)
            {
                return false;
            }

            var shared = RectangleF.Intersect(area, other);
            return shared.Width * shared.Height / smallest >= ratio;
        }
    }
}
