/*
 * A shared no-op IAsyncDisposable whose DisposeAsync returns an already completed default
 * ValueTask.
 */
using System;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

internal class EmptyAsyncDisposable : IAsyncDisposable
{
    public static readonly IAsyncDisposable Instance = new EmptyAsyncDisposable();
    
    public ValueTask DisposeAsync() => default;
}
