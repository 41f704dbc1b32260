/*
 * Disposal asks the driver service to bring the node given at construction into view, after
 * whatever ran inside the await using block. A null node skips that step, and driver errors are
 * traced rather than thrown.
 */
using UiPath.UIAutomationNext.Contracts;
using System.Diagnostics;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services;

internal class SaveAndRestoreFocusedTab : IAsyncDisposable
{
    private readonly IDriverAsyncService _asyncDriverService;
    private readonly IUiNodeX _node;
    internal SaveAndRestoreFocusedTab(
        IUiNodeX node,
        IDriverAsyncService asyncDriverService)
    {
        _node = node;
        _asyncDriverService = asyncDriverService;
    }

    public async ValueTask DisposeAsync()
    {
        try
        {
            if(_node is not null)
                await _asyncDriverService.BringIntoViewAsync(_node);
        }
        catch(Exception e)
        {
            e.Trace(TraceEventType.Error);
        }
        GC.SuppressFinalize(this);
    }
}
