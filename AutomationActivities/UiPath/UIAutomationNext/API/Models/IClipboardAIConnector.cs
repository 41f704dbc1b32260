using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// The connection to the Clipboard AI process: started once, stopped to start it again.
/// </summary>
public interface IClipboardAIConnector
{
    bool IsInitialized { get; }

    void Initialize(InitializeClipboardAIProcessRequest request);

    Task StopAsync(CancellationToken token);

    Task<OpenClipboardAIResponse> OpenAsync(OpenClipboardAIRequest request, CancellationToken token);

    Task<PasteClipboardAISchemaResponse> PasteAsync(PasteClipboardAISchemaRequest request, CancellationToken token);
}
