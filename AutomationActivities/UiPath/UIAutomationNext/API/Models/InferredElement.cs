namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// The element that was guessed for the user to confirm: the application's image and the element's area in it.
/// </summary>
public class InferredElement
{
    public string ApplicationImage { get; set; }

    public RectangleDto Rectangle { get; set; }
}
