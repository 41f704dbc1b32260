namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// An answer to a request of the Clipboard AI process.
/// </summary>
public interface IClipboardAIResponse
{
}
