using System.Drawing;
using UiPath.UIAutomationNext.Activities.Design.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Models;

/// <summary>
/// Where a window goes and the screen edge it sits against.
/// </summary>
internal class WindowLocation
{
    public WindowLocation(Point position, WindowAlignment alignment)
    {
        Position = position;
        Alignment = alignment;
    }

    public Point Position { get; }

    public WindowAlignment Alignment { get; }
}
