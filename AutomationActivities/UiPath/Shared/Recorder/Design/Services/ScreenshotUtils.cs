/*
 * Works out a padded screenshot rectangle around a set of regions and fits a box inside a parent
 * rectangle. GetRegionsBoundingRectangle takes the union of the regions, pads it, grows it to a
 * minimum size and then stretches it toward a fixed width-to-height ratio through ToAspectRatio.
 * AdjustToParentBounds is a separate step that moves a box onto a parent's top-left edge and clips
 * it to the parent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Extensions;
using System.Linq;

namespace UiPath.Shared.Recorder.Design.Services
{
    internal static class ScreenshotUtils
    {
        private const double AspectRatio = 3.78;
        private const double AspectRatioWidthThreshold = 70;
        private const double AspectRatioHeightThreshold = 190;
        private const double MinWidth = 180;
        private const double MinHeight = 60;
        private const int Inflate = 20;

        public static Rectangle GetRegionsBoundingRectangle(IEnumerable<RectangleF> areas)
        {
            // GetBounds uses LINQ Min and Max, which throw on an empty sequence, so at least one
            // region is required.
            Rectangle result = System.Drawing.RecorderRectangleExtensions.ToRectangle(GetBounds(areas));
            result.Inflate(Inflate, Inflate);
            // After the even 20-pixel inflate, the top moves up another 20, giving 40 pixels of
            // margin above and 20 below. For example, bounds (100,100,50,10) become (80,80,90,50)
            // and then (60,60,90,70).
            result.Y -= Inflate;
            result.Height += Inflate;

            if (result.Width <= MinWidth || result.Height <= MinHeight)
            {
                // Math.Abs makes a side that already meets its minimum grow too. In the example,
                // width 90 gives 45 per side and height 70 gives 5 per side, so (60,60,90,70)
                // becomes (15,55,180,80).
                var widthDistance = Math.Abs((MinWidth - result.Width) / 2);
                var heightDistance = Math.Abs((MinHeight - result.Height) / 2);
                result.Inflate((int) widthDistance, (int)heightDistance);
            }

            if (result.Height > AspectRatioHeightThreshold || result.Width > AspectRatioWidthThreshold)
            {
                result = ToAspectRatio(result, AspectRatio);
            }

            return result;
        }

        private static RectangleF GetBounds(this IEnumerable<RectangleF> _this)
        {
            var areas = _this as ICollection<RectangleF> ?? _this.ToArray();
            var minLeft = areas.Min(r => r.Left);
            var minTop = areas.Min(r => r.Top);
            var maxRight = areas.Max(r => r.Right);
            var maxBottom = areas.Max(r => r.Bottom);

            return new RectangleF(minLeft, minTop, maxRight - minLeft, maxBottom - minTop);
        }

        private static Rectangle ToAspectRatio(Rectangle area, double aspectRatio)
        {
            // Widening is tried first. The left shift is at most |X| and at most half the added
            // width, so the box grows mostly to the right. For example, (60,60,180,80) gets width
            // 302 and a shift of min(60, 61) = 60, giving (0,60,302,80).
            var extendedWidth = (int)(aspectRatio * area.Height);
            if (extendedWidth >= area.Width)
            {
                var dif = Math.Min(Math.Abs(area.X), (extendedWidth - area.Width) / 2);
                return new Rectangle(area.X - dif, area.Y, extendedWidth, area.Height);
            }

            // Only reached when the box is wider than the ratio allows, so the height is increased
            // instead, with the upward shift capped by |Y| in the same way.
            var extendedHeight = (int)(area.Width / aspectRatio);
            if (extendedHeight >= area.Height)
            {
                var dif = Math.Min(Math.Abs(area.Y), (extendedHeight - area.Height) / 2);
                return new Rectangle(area.X, area.Y - dif, area.Width, extendedHeight);
            }

            return area;
        }

        public static Rectangle AdjustToParentBounds(this Rectangle? parentBoundsNullable, Rectangle boxBounds)
        {
            // With no parent, or when Area() is zero, the box is returned as given.
            if (parentBoundsNullable is null || boxBounds.Area() == 0)
                return boxBounds;

            Rectangle parentBounds = (Rectangle) parentBoundsNullable;
            Rectangle updatedBoxBounds = boxBounds;

            // A box starting left of or above the parent is shifted onto that edge before
            // clipping. For example, box (-10,5,50,20) in parent (0,0,100,100) becomes
            // (0,5,50,20). Rectangle.Intersect then leaves Rectangle.Empty if there is no overlap.
            if (boxBounds.X < parentBounds.X)
                updatedBoxBounds.Offset(Math.Abs(boxBounds.X - parentBounds.X), 0);

            if (boxBounds.Y < parentBounds.Y)
                updatedBoxBounds.Offset(0, Math.Abs(boxBounds.Y - parentBounds.Y));

            updatedBoxBounds.Intersect(parentBounds);

            return updatedBoxBounds;
        }
    }
}
