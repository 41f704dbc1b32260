using System;
using System.Threading;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Keeps the driver's connection open across several calls: while any scope is alive the driver
/// holds its connection between calls instead of closing it after each one. Scopes nest and may
/// overlap; disposing one twice counts once.
/// </summary>
internal sealed class KeepAliveConnectionScope : IDisposable
{
    private static int s_activeScopes;
    private int _disposed;

    public KeepAliveConnectionScope()
    {
        Interlocked.Increment(ref s_activeScopes);
    }

    /// <summary>Whether some scope asks that the connection stay open.</summary>
    public static bool IsActive => Volatile.Read(ref s_activeScopes) > 0;

    public void Dispose()
    {
        if (Interlocked.Exchange(ref _disposed, 1) == 0)
        {
            Interlocked.Decrement(ref s_activeScopes);
        }
    }
}
