using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// Answers the requests of the Clipboard AI process; null when it cannot.
/// </summary>
public interface IClipboardAIRequestHandler
{
    Task<IClipboardAIResponse> ProcessRequestAsync(IClipboardAIRequestPayload request);
}
