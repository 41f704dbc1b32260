using System;
using System.Drawing;
using UiPath.UIAutomationNext.Activities.Design.Enums;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <summary>
    /// Places designer windows against the edges of a screen's working area.
    /// </summary>
    internal class WindowPositionService : IWindowPositionService
    {
        /// <summary>
        /// The window goes to the edge nearest the mouse.
        /// </summary>
        public WindowLocation GetSnapToMarginPosition(Rectangle screenWorkingArea, Point windowCoordinates, Point mousePosition)
        {
            // The edge is chosen from the mouse position, not from where the window currently is.
            var alignment = GetNearestEdge(screenWorkingArea, mousePosition);
            return new WindowLocation(SnapToMargin(screenWorkingArea, windowCoordinates, alignment), alignment);
        }

        /// <summary>
        /// Only the coordinate across the edge changes, and any alignment other than Top, Bottom or
        /// Left is treated as Right. Example: an area of (0,0) sized 1920x1040 and a window at
        /// (300,200) give (1920,200) for Right.
        /// </summary>
        public Point SnapToMargin(Rectangle screenWorkingArea, Point windowCoordinates, WindowAlignment windowAlignment) =>
            windowAlignment switch
            {
                WindowAlignment.Top => new Point(windowCoordinates.X, screenWorkingArea.Top),
                WindowAlignment.Bottom => new Point(windowCoordinates.X, screenWorkingArea.Bottom),
                WindowAlignment.Left => new Point(screenWorkingArea.Left, windowCoordinates.Y),
                _ => new Point(screenWorkingArea.Right, windowCoordinates.Y),
            };

        /// <summary>
        /// Centers the window along the edge it sits against; a window longer than that edge is
        /// left where it is.
        /// </summary>
        public bool TrySnapToCenter(Rectangle screenWorkingArea, Rectangle windowsArea, WindowAlignment windowAlignment, out Point newCoordinates)
        {
            newCoordinates = windowsArea.Location;
            if (windowAlignment is WindowAlignment.Top or WindowAlignment.Bottom)
            {
                if (windowsArea.Width > screenWorkingArea.Width)
                {
                    return false;
                }
                // Integer division rounds down. Example: an area at left 0 with width 1920 and a
                // 401-wide window give X = 759.
                newCoordinates.X = screenWorkingArea.Left + (screenWorkingArea.Width - windowsArea.Width) / 2;
                return true;
            }

            // Left, Right and any other alignment center vertically.
            if (windowsArea.Height > screenWorkingArea.Height)
            {
                return false;
            }
            newCoordinates.Y = screenWorkingArea.Top + (screenWorkingArea.Height - windowsArea.Height) / 2;
            return true;
        }

        /// <summary>
        /// Moves the window inside the working area; a window larger than the area keeps its top
        /// left corner inside it.
        /// </summary>
        public Point GetWindowPositionInScreenBounds(Rectangle screenWorkingArea, Point windowCoordinates, Rectangle windowArea)
        {
            // Example: an area from 0 to 1920 and a 400-wide window at X 1700 give min(1700, 1520)
            // = 1520. When the window is wider than the area, Right - Width falls below Left and
            // Max picks Left.
            var x = Math.Max(screenWorkingArea.Left, Math.Min(windowCoordinates.X, screenWorkingArea.Right - windowArea.Width));
            var y = Math.Max(screenWorkingArea.Top, Math.Min(windowCoordinates.Y, screenWorkingArea.Bottom - windowArea.Height));
            return new Point(x, y);
        }

        /// <summary>
        /// The window's center decides the edge.
        /// </summary>
        public WindowAlignment GetWindowAlignment(Rectangle screenWorkingArea, Rectangle windowArea) =>
            GetNearestEdge(screenWorkingArea, new Point(windowArea.Left + windowArea.Width / 2, windowArea.Top + windowArea.Height / 2));

        /// <summary>
        /// Top starts as the answer, and an edge replaces it only when strictly closer, so ties go
        /// to Top, then Left, then Right. Example: a point at the area's top-left corner gives Top.
        /// </summary>
        private static WindowAlignment GetNearestEdge(Rectangle area, Point point)
        {
            var alignment = WindowAlignment.Top;
            var distance = Math.Abs(point.Y - area.Top);
            void Closer(WindowAlignment edge, int edgeDistance)
            {
                if (edgeDistance < distance)
                {
                    alignment = edge;
                    distance = edgeDistance;
                }
            }
            Closer(WindowAlignment.Left, Math.Abs(point.X - area.Left));
            Closer(WindowAlignment.Right, Math.Abs(area.Right - point.X));
            Closer(WindowAlignment.Bottom, Math.Abs(area.Bottom - point.Y));
            return alignment;
        }
    }
}
