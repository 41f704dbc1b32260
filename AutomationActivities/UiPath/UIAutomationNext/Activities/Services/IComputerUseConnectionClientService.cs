/*
 * Disposable connection contract for string payloads: send and receive asynchronously, close, and
 * check whether it is open or disposed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Services;

internal interface IComputerUseConnectionClientService : IDisposable
{
    bool IsOpen { get; }

    bool IsDisposed { get; }

    Task SendAsync(string payload, CancellationToken token);

    Task<string> ReceiveAsync(CancellationToken token);

    Task CloseAsync();
}
