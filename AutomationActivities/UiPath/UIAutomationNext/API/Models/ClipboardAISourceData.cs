namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// The source that Clipboard AI copies from, with its title.
/// </summary>
public class ClipboardAISourceData
{
    public string Title { get; set; }

    public ISchemaDataPayload Payload { get; set; }
}
