using UiPath.UIAutomationNext.API.Enums;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// How opening Clipboard AI ended.
/// </summary>
public class OpenClipboardAIResponse
{
    public OpenOperationStatusCode StatusCode { get; set; }

    public string StatusMessage { get; set; }
}
