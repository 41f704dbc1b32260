using System.Drawing;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;

/// <summary>
/// A screen rectangle as the selection screen draws it.
/// </summary>
internal record RectangleDto(float X, float Y, float Width, float Height)
{
    public static RectangleDto Empty { get; } = new(0, 0, 0, 0);

    public static RectangleDto From(RectangleF rectangle) => new(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
}
