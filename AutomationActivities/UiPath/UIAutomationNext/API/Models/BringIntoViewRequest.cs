namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// The element to bring into view, as serialized node data.
/// </summary>
public class BringIntoViewRequest
{
    public string SerializedNodeData { get; set; }
}
