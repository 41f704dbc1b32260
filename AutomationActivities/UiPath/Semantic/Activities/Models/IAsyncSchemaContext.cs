/*
 * Schema context that loads asynchronously. It exposes a loaded flag, a loading-change event, and
 * complete, retry and cancel operations.
 */
namespace UiPath.Semantic.Activities.Models;
internal interface IAsyncSchemaContext : ISchemaContext
{
    event EventHandler<EventArgs> IsLoadingChanged;
    bool IsLoaded { get; }

    Task CompleteAsync(CancellationToken token);
    Task RetryAsync(CancellationToken token);
    void Cancel();
}
