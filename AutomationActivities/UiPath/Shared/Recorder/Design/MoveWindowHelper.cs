/*
 * Converts a window's new rectangle into system-DPI-aware coordinates for Win32 calls after the
 * window moves from oldArea to newArea. Both areas are matched to screens in per-monitor-aware
 * coordinates. If the screen changes, the rectangle is nudged off exact screen borders and scaled
 * by the ratio of the two DPI factors. The scale pivots on the top center for side-by-side
 * monitors and on the center otherwise. The result always goes through
 * uiDpiService.PerMonitorToSystem for the new screen.
 */
using System.Collections.Generic;
using System.Drawing;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.Shared.Recorder.WindowsApi;

namespace UiPath.Shared.Recorder.Design
{
    internal static class MoveWindowHelper
    {
        /// <summary>
        ///  To handle DPI awareness, depending on windows version and applicaition
        ///  certain translations need to be be made:
        ///  From 2D (logic) rectangle to monitor-aware rectangle and from monitor-aware rectangle
        ///  to system-aware. 
        /// </summary>
        /// <param name="oldArea"></param>
        /// <param name="newArea">is monitor aware rectangle</param>
        /// <param name="uiDpiService"></param>
        /// <param name="screens"></param>
        /// <returns>system-aware rectangle that can be passed to win32 APIs</returns>
        public static Rectangle ToSystemAwareWindowArea(
            Rectangle oldArea,
            Rectangle newArea,
            IUiDpiService uiDpiService,
            ICollection<IScreenInfo> screens)
        {
            var oldScreen = screens.GetScreen(oldArea, DpiAwareness.PerMonitorAware);
            var newScreen = screens.GetScreen(newArea, DpiAwareness.PerMonitorAware);

            var perScreenAwareWindow = newArea;
            // Screens are compared by Name. On the same screen there is no nudging or scaling,
            // only the final conversion.
            if (newScreen.Name != oldScreen.Name)
            {
                double newScreenScaleFactor = newScreen.DpiFactor;
                double oldScreenScaleFactor = oldScreen.DpiFactor;

                // without this headline selection may decide to be placed at the border between monitors.
                perScreenAwareWindow = MoveAwayFromBorders(
                    newScreen.PerMonitorAwareBounds.ToRectangle(),
                    perScreenAwareWindow);
                
                // per-monitor aware window is also scaled to hopefully fit same aspect ratio:
                double scaleFactor = newScreenScaleFactor / oldScreenScaleFactor;

                // Example: old DpiFactor 1.0 and new 1.5 give a scaleFactor of 1.5. For monitors
                // placed side by side, the top edge stays put so the window does not shift
                // vertically.
                if (IsHorizontalOnlyScreenChange(oldScreen, newScreen))
                {
                    perScreenAwareWindow = perScreenAwareWindow.ScaleWithCenterTopPivot(scaleFactor);
                }
                else
                {
                    perScreenAwareWindow = perScreenAwareWindow.ScaleWithCenterPivot(scaleFactor);
                }
            }
            
            // another calculation is needed to convert per-screen-aware rectangle to system-aware:
            Rectangle systemAwareWindowArea = uiDpiService.PerMonitorToSystem(
                perScreenAwareWindow,
                newScreen);

            return systemAwareWindowArea;
        }

        private static Rectangle MoveAwayFromBorders(Rectangle borders, Rectangle area)
        {
            // Uses the integer center from Center. The checks below compare it with the exact
            // border lines of the new screen.
            var center = Center(area);
            var oldArea = area;

            // On each axis the area shifts one pixel inward when its center lies exactly on a
            // border. Example: center X equals borders.Left, so X increases by 1.
            int fix = 1;
            if (center.X == borders.Left)
            {
                oldArea.X += fix;
            }

            if (center.X == borders.Right)
            {
                oldArea.X -= fix;
            }

            if (center.Y == borders.Top)
            {
                oldArea.Y += fix;
            }

            if (center.Y == borders.Bottom)
            {
                oldArea.Y -= fix;
            }

            return oldArea;
        }

        private static bool IsHorizontalOnlyScreenChange(IScreenInfo oldScreen, IScreenInfo newScreen)
        {
            RectangleF oldBounds = oldScreen.PerMonitorAwareBounds;
            RectangleF newBounds = newScreen.PerMonitorAwareBounds;

            // Exact float equality is used, so only screens that share an edge count as touching.
            // A screen that touches both vertically and horizontally, such as one meeting at a
            // corner, is not treated as horizontal-only.
            bool touchVertical = (oldBounds.Right == newBounds.Left) || (oldBounds.Left == newBounds.Right);
            bool touchHorizontal = (oldBounds.Bottom == newBounds.Top) || (oldBounds.Top == newBounds.Bottom);

            return touchVertical && !touchHorizontal;
        }

        private static Rectangle ScaleWithCenterTopPivot(this Rectangle rectangle, double scaleFactor)
        {
            var newRectangle = new Rectangle
            {
                X = rectangle.X,
                Y = rectangle.Y,
                Width = (int)(rectangle.Width * scaleFactor),
                Height = (int)(rectangle.Height * scaleFactor)
            };

            // Example: width 200 scaled by 1.5 becomes 300, and X moves left by 50 so the
            // horizontal center holds. Y is untouched, keeping the top edge fixed.
            newRectangle.X -= (newRectangle.Width - rectangle.Width) / 2;

            return newRectangle;
        }

        private static Rectangle ScaleWithCenterPivot(this Rectangle rectangle, double scaleFactor)
        {
            var newRectangle = new Rectangle
            {
                X = rectangle.X,
                Y = rectangle.Y,
                Width = (int)(rectangle.Width * scaleFactor),
                Height = (int)(rectangle.Height * scaleFactor)
            };

            newRectangle.X -= (newRectangle.Width - rectangle.Width) / 2;
            // Y shifts by half the height growth too, so the center stays fixed. The casts above
            // truncate, and the halving uses integer division.
            newRectangle.Y -= (newRectangle.Height - rectangle.Height) / 2;

            return newRectangle;
        }

        private static Point Center(Rectangle r)
        {
            // Integer division rounds odd sizes down. For example, Left 10 with Width 5 gives X
            // 12.
            return new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
        }
    }
}
