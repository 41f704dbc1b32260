/*
 * Supplies document identifiers asynchronously, with a running flag and a refresh-if-needed hook.
 */
namespace UiPath.Semantic.Activities.Models;

internal interface IDocumentIdentifiersContext
{
    bool IsRunning { get; }

    Task<string[]> GetDocumentIdentifiersAsync(CancellationToken token);

    void RefreshIfNeeded();
}
