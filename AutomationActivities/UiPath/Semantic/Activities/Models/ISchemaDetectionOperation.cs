/*
 * Running schema detection that exposes its state, its result and a Completed event, with
 * WaitAsync, Retry and Cancel controls.
 */
namespace UiPath.Semantic.Activities.Models;

internal interface ISchemaDetectionOperation
{
    event EventHandler<EventArgs> Completed;

    bool IsRunning { get; }

    bool IsDone { get; }

    ISchemaContext Result { get; }

    DetectionTypeData DetectionTypeData { get; }

    Task WaitAsync(CancellationToken token);

    void Retry();

    void Cancel();
}
