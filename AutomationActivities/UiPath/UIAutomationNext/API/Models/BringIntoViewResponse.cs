namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// Whether the element was brought into view.
/// </summary>
public class BringIntoViewResponse
{
    public bool Succeeded { get; set; }
}
