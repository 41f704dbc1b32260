namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// The element that a selector found, as serialized node data; empty when none was found.
/// </summary>
public class FindBySelectorResponse
{
    public string SerializedNodeData { get; set; }
}
