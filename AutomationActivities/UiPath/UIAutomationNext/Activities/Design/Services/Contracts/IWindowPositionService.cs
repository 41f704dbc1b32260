/*
 * Declares screen-geometry calculations for placing a window inside a screen working area, using
 * System.Drawing rectangles and points. GetWindowAlignment yields a WindowAlignment, and
 * SnapToMargin and TrySnapToCenter take that same type as input.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Activities.Design.Enums;
using UiPath.UIAutomationNext.Activities.Design.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IWindowPositionService
    {
        WindowLocation GetSnapToMarginPosition(Rectangle screenWorkingArea, Point windowCoordinates, Point mousePosition);
        Point SnapToMargin(Rectangle screenWorkingArea, Point windowCoordinates, WindowAlignment windowAlignment);
        /// <summary>
        /// This follows the Try pattern: read newCoordinates only when the method returns true.
        /// </summary>
        bool TrySnapToCenter(Rectangle screenWorkingArea, Rectangle windowsArea, WindowAlignment windowAlignment, out Point newCoordinates);
        Point GetWindowPositionInScreenBounds(Rectangle screenWorkingArea, Point windowCoordinates, Rectangle windowArea);
        WindowAlignment GetWindowAlignment(Rectangle screenWorkingArea, Rectangle windowArea);
    }
}
