using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.API.Exceptions;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// Plain stand-in for the connection to the Clipboard AI process. That process is not part of this
/// project, so it is never started: initializing fails as a process that did not start, and the
/// connector stays uninitialized.
/// </summary>
internal sealed class ClipboardAIConnector : IClipboardAIConnector
{
    public bool IsInitialized => false;

    public void Initialize(InitializeClipboardAIProcessRequest request) => throw new ClipboardAIProcessNotStartedException();

    public Task StopAsync(CancellationToken token) => Task.CompletedTask;

    public Task<OpenClipboardAIResponse> OpenAsync(OpenClipboardAIRequest request, CancellationToken token) => throw new ClipboardAIProcessNotStartedException();

    public Task<PasteClipboardAISchemaResponse> PasteAsync(PasteClipboardAISchemaRequest request, CancellationToken token) => throw new ClipboardAIProcessNotStartedException();
}
