using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Signals when a mapping operation finishes and carries its result. Create is the only way to get
/// one, since the constructor is private.
/// </summary>
internal record MapperOperation : IMapperOperation
{
    private readonly TaskCompletionSource<object?> _waitForCompletionTaskSource = new();

    private MapperOperation()
    {
    }

    public SchemaMatchingExecutionResult? Result { get; private set; }

    public Task WaitForCompletionAsync()
    {
        return _waitForCompletionTaskSource.Task;
    }

    public void Complete(SchemaMatchingExecutionResult result)
    {
        // Result is set before the task completes, so code awaiting WaitForCompletionAsync sees
        // it. A second call makes SetResult throw, because the task can complete only once.
        Result = result;
        _waitForCompletionTaskSource?.SetResult(null);
    }

    public static MapperOperation Create()
    {
        return new MapperOperation();
    }
}
