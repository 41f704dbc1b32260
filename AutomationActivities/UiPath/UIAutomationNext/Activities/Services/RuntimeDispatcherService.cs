using UiPath.Shared.Activities.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// The dispatcher of a robot run: there is no UI thread of a design host to run the work on, so it
/// runs on the calling thread.
/// </summary>
internal class RuntimeDispatcherService : IDispatcherService
{
    public void Invoke(Action action) => action();

    public T Invoke<T>(Func<T> action) => action();

    public Task InvokeAsync(Action action)
    {
        action();
        return Task.CompletedTask;
    }

    public Task InvokeAsync(Func<Task> func) => func();

    public Task<T> InvokeAsync<T>(Func<T> func) => Task.FromResult(func());

    public Task<T> InvokeAsync<T>(Func<Task<T>> func) => func();

    public void DoEvents()
    {
    }
}
