/*
 * Presents a schema detection operation as an asynchronous schema context. The constructor
 * subscribes to the operation's Completed event. Each completion copies the operation's result
 * context and that context's exception into this object, then raises IsLoadingChanged.
 * CompleteAsync waits for the operation, RetryAsync restarts one that has finished, and Cancel
 * passes straight through to it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Models;

internal class AsyncSchemaContext : IAsyncSchemaContext
{
    private readonly ISchemaDetectionOperation _operation;
    private ISchemaContext _context;

    private AsyncSchemaContext(IndicateElementData data, ISchemaDetectionOperation operation)
    {
        IndicateData = data;
        _operation = operation ?? throw new ArgumentNullException(nameof(operation));
        _operation.Completed += OnOperationCompleted;
    }

    public event EventHandler<EventArgs> IsLoadingChanged;

    /// <summary>
    /// Stays null until the first completion stores a context.
    /// </summary>
    public Schema Schema => _context?.Schema;

    public IndicateElementData IndicateData { get; }

    /// <summary>
    /// This is always false, so a context built here never counts as confirmed.
    /// </summary>
    public bool IsConfirmed => false;

    /// <summary>
    /// True only once the operation reports it is not running.
    /// </summary>
    public bool IsLoaded => _operation is { IsRunning: false };

    public Exception Exception { get; private set; }

    public DetectionTypeData DetectionTypeData => _operation.DetectionTypeData;

    public async Task CompleteAsync(CancellationToken token)
    {
        if (_operation == null || token.IsCancellationRequested)
        {
            return;
        }

        try
        {
            await _operation.WaitAsync(token);
        }
        catch (Exception ex)
        {
            // The exception is stored even on cancellation. A cancelled wait then returns quietly,
            // and any other failure is rethrown.
            Exception = ex;
            if (token.IsCancellationRequested)
            {
                return;
            }

            throw;
        }
    }

    public async Task RetryAsync(CancellationToken token)
    {
        // A retry requested while the operation is still running is ignored.
        if (!IsLoaded || token.IsCancellationRequested)
        {
            return;
        }

        _operation.Retry();
        // Raised before waiting, so listeners see the reload start; completion raises the event
        // again.
        IsLoadingChanged?.Invoke(this, EventArgs.Empty);
        await CompleteAsync(token);
    }

    public void Cancel()
    {
        _operation.Cancel();
    }

    private void OnOperationCompleted(object sender, EventArgs e)
    {
        _context = _operation.Result;
        Exception = _context?.Exception;
        IsLoadingChanged?.Invoke(this, EventArgs.Empty);
    }

    public static IAsyncSchemaContext From(IndicateElementData data, ISchemaDetectionOperation operation)
    {
        return new AsyncSchemaContext(data, operation);
    }
}
