/*
 * Turns a named corner or the center of a rectangle into a point. It also converts between
 * NPosition and PointAnchoring by member name.
 */
using System;
using System.Drawing;
using UiPath.Core.Activities.Anchor2.Helpers;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Enums
{
    internal static class NPositionExtensions
    {
        public static Point From(this NPosition position, Rectangle rectangle)
        {
            // For the rectangle (10,20,100,50), TopLeft gives (10,20) and BottomRight gives
            // (110,70), because Right and Bottom are X plus Width and Y plus Height.
            switch (position)
            {
                case NPosition.Center:
                    return rectangle.Center();

                case NPosition.TopLeft:
                    return rectangle.Location;

                case NPosition.BottomLeft:
                    return rectangle.BottomLeft();

                case NPosition.TopRight:
                    return rectangle.TopRight();

                case NPosition.BottomRight:
                    return rectangle.BottomRight();

                // Any unlisted position gives Point.Empty, the origin (0,0).
                default:
                    return Point.Empty;
            }
        }

        internal static NPosition ToNPosition(this PointAnchoring pointAnchoring)
        {
            // The value is matched by name, so Enum.Parse throws ArgumentException when the other
            // enum has no member with that name.
            return (NPosition)Enum.Parse(typeof(NPosition), pointAnchoring.ToString());
        }

        internal static PointAnchoring ToPointAnchoring(this NPosition position)
        {
            return (PointAnchoring)Enum.Parse(typeof(PointAnchoring), position.ToString());
        }
    }
}
