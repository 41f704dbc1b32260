using System.Diagnostics;

namespace UiPath;

internal static class TaskExtensions
{
    /// <summary>
    /// Lets a task run on without waiting for it; a fault is traced instead of being lost.
    /// </summary>
    public static void DoNotAwait(this Task task)
    {
        task?.ContinueWith(t => Trace.TraceError(t.Exception?.ToString()), TaskContinuationOptions.OnlyOnFaulted);
    }
}
