namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// A text.
/// </summary>
public class TextSchemaDataPayload : ISchemaDataPayload
{
    public string Text { get; set; }
}
