using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.WindowsApi;

namespace UiPath.Shared.Recorder.Extensions
{
    internal static class ScreenInfoExtensions
    {
        /// <summary>
        /// The screen that holds the largest part of area, in the given coordinate space; when area
        /// touches no screen, the one nearest to its center. Null when there are no screens.
        /// </summary>
        public static T GetScreen<T>(this IEnumerable<T> screens, RectangleF area, DpiAwareness awareness)
            where T : IScreenInfo
        {
            var list = screens?.Where(s => s != null).ToList();
            if (list == null || list.Count == 0)
            {
                return default;
            }

            var best = list
                .Select(s => (Screen: s, Area: Bounds(s, awareness).IntersectionArea(area)))
                .OrderByDescending(s => s.Area)
                .First();
            if (best.Area > 0)
            {
                return best.Screen;
            }

            var center = new PointF(area.X + area.Width / 2, area.Y + area.Height / 2);
            return list.OrderBy(s => Distance(Bounds(s, awareness), center)).First();
        }

        public static RectangleF Bounds(this IScreenInfo screen, DpiAwareness awareness) =>
            awareness == DpiAwareness.PerMonitorAware ? screen.PerMonitorAwareBounds : screen.SystemAwareBounds;

        /// <summary>
        /// The area of the overlap of two rectangles, 0 when they do not meet.
        /// </summary>
        public static float IntersectionArea(this RectangleF rectangle, RectangleF other)
        {
            var intersection = RectangleF.Intersect(rectangle, other);
            return intersection.IsEmpty ? 0 : intersection.Width * intersection.Height;
        }

        public static float Area(this RectangleF rectangle) => rectangle.Width * rectangle.Height;

        public static Rectangle ToRectangle(this RectangleF rectangle) => Rectangle.Round(rectangle);

        /// <summary>
        /// The part of the area that lies on the screen holding the point, so an element spanning
        /// monitors is shown on one; the whole area when no screen holds the point.
        /// </summary>
        public static RectangleF CapToSingleScreen(this Rectangle area, Point point, IEnumerable<IScreenInfo> screens)
        {
            var screen = screens?.FirstOrDefault(s => s != null && s.PerMonitorAwareBounds.Contains(point));
            return screen == null ? area : RectangleF.Intersect(area, screen.PerMonitorAwareBounds);
        }

        public static RectangleF ToRectangleF(this Point point) => new RectangleF(point.X, point.Y, 0, 0);

        private static float Distance(RectangleF bounds, PointF point)
        {
            var dx = point.X < bounds.Left ? bounds.Left - point.X : point.X > bounds.Right ? point.X - bounds.Right : 0;
            var dy = point.Y < bounds.Top ? bounds.Top - point.Y : point.Y > bounds.Bottom ? point.Y - bounds.Bottom : 0;
            return dx * dx + dy * dy;
        }
    }
}
