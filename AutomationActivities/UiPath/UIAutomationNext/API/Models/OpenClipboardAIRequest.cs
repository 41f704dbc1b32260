namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// Opens Clipboard AI on a source.
/// </summary>
public class OpenClipboardAIRequest
{
    public ClipboardAISourceData Source { get; set; }

    public string OCRProjectId { get; set; }
}
