namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Runs work on the thread that the service was initialized on, for the calls that need it (the
/// clipboard among them).
/// </summary>
internal interface ISynchronizationContextService
{
    /// <summary>Takes the calling thread's synchronization context as the one to run on.</summary>
    void Initialize();

    void Invoke(Action action);

    T Invoke<T>(Func<T> func);
}
