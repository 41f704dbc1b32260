namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// A rectangle as the web editors send it.
/// </summary>
public class RectangleDto
{
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
}
