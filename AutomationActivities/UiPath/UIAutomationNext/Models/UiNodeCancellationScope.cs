using System;
using System.Threading;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// While open, the driver node waits at most the given timeout (milliseconds) on each call, and a
/// cancelled token ends its waits at once; disposing gives the node its own timeout back.
/// Nodes that no driver node stands behind are left as they are.
/// </summary>
internal sealed class UiNodeCancellationScope : IDisposable
{
    private readonly UiNode _uiNode;
    private readonly int _previousTimeout;
    private readonly CancellationTokenRegistration _registration;

    public UiNodeCancellationScope(IUiNodeX node, int timeout, CancellationToken token = default)
    {
        _uiNode = (node as IDriverUiNode)?.UiNode;
        if (_uiNode == null)
        {
            return;
        }

        _previousTimeout = _uiNode.timeout;
        _uiNode.timeout = timeout;
        _registration = token.Register(() => _uiNode.timeout = 0);
    }

    public void Dispose()
    {
        if (_uiNode == null)
        {
            return;
        }

        _registration.Dispose();
        _uiNode.timeout = _previousTimeout;
    }
}
