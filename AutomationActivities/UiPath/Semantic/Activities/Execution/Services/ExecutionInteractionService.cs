/*
 * Waits for a pop-up over an automation target to go away and reports whether one was seen, and
 * also offers a visibility check handled by the JS runner. WaitPopupDisappearAsync scrolls the
 * target first and then polls IsCoveredByPopupAsync. That check looks for an active Win32 pop-up
 * on the app's window handle before asking the driver whether the node is covered. While a pop-up
 * is present, the method tells the context callback that execution is blocked and waits on the
 * callback between polls.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Execution.Services;

internal class ExecutionInteractionService : IExecutionInteractionService
{
    private readonly ITaggedLogger _logger;
    private readonly IDriverService _driverService;
    private readonly IWin32Service _win32Service;
    private readonly ISemaJsRunnerService _jsRunner;

    public ExecutionInteractionService(IDriverService driverService, IWin32Service win32Service, ISemaJsRunnerService jsRunner,
        ITaggedLoggerFactory factory)
    {
        _driverService = driverService;
        _win32Service = win32Service;
        _jsRunner = jsRunner;
        factory.TryCreate("ExecutionInteractionService", out _logger);
    }

    public Task<bool> WaitPopupDisappearAsync(IExecutionContext context, CancellationToken token) =>
        WaitPopupDisappearAsync(context, context.TargetNode, token);

    public async Task<bool> WaitPopupDisappearAsync(IExecutionContext context, IUiNodeX targetNode, CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger(nameof(WaitPopupDisappearAsync));
        perfLogger.Debug?.Write("Start pop-up detection");
        
        await _jsRunner.TryScrollIntoViewIfNeeded(targetNode);
        
        // Stays zero for browsers, so IsCoveredByPopupAsync skips the window pop-up check and
        // relies on the driver alone.
        nint hwnd = 0;
        if (!context.IsBrowser)
        {
            hwnd = _driverService.GetAttribute<int>(context.TargetApp, UiNodeAttribute.WindowHandle);
        }

        // Shared with the retry lambda: it becomes true on the first poll that sees a pop-up and
        // is never reset, so the blocked notification fires once and the final result says whether
        // any pop-up appeared.
        var hasDetectedPopup = false;
        // The lambda returns true when there is nothing more to wait for, either because of
        // cancellation or because no pop-up is present, and false while a pop-up is still active.
        await Retry<bool>.DoAsync(async () =>
        {
            if (token.IsCancellationRequested)
            {
                return true;
            }
            
            if (hasDetectedPopup && context.Callback != null)
            {
                // We should wait for SuperCard on Execution Blocked after pop-up disappears 
                await context.Callback.WaitForPauseAsync();
            }
            
            await Task.Delay(10, token);
            
            var isPopupActive = await IsCoveredByPopupAsync(targetNode, hwnd);

            if (isPopupActive)
            {
                if (!hasDetectedPopup)
                {
                    perfLogger.Debug?.Write("Found pop-up");
                    context.Callback?.NotifyExecutionBlocked(Enums.BlockReason.PopupDetected);
                }
                hasDetectedPopup = true;
                return false;
            }

            return true;
        });

        // Cancellation returns false even if a pop-up was seen, and skips the None notification
        // below.
        if (token.IsCancellationRequested)
        {
            return false;
        }

        // Clears the blocked state reported at detection, and only when one was reported.
        if (hasDetectedPopup)
        {
            context.Callback?.NotifyExecutionBlocked(Enums.BlockReason.None);
        }

        perfLogger.Debug?.Write("End pop-up detection");
        return hasDetectedPopup;
    }

    public Task<bool> IsElementVisibleInAppContentAsync(IUiNodeX targetNode)
    {
        return _jsRunner.IsElementVisibleInDocument(targetNode);
    }

    private async Task<bool> IsCoveredByPopupAsync(IUiNodeX targetNode, nint hwnd)
    {
        var perfLogger = _logger.GetPerformanceLogger(nameof(IsCoveredByPopupAsync));
        
        // A zero handle, whether from a browser context or because no handle was read, goes
        // straight to the driver check.
        if (hwnd != IntPtr.Zero)
        {
            perfLogger.Debug?.Write("Start active pop-up for window detection");
            var popup = _win32Service.GetActivePopupForWindow(hwnd);
            perfLogger.Debug?.Write("End active pop-up for window detection");
            
            // An active window pop-up is enough, so the driver's coverage check is skipped.
            if (popup != IntPtr.Zero)
            {
                return true;
            }
        }

        perfLogger.Debug?.Write("Start covering pop-up detection");
        var isCoveredByPopup = await _driverService.IsCoveredByPopupAsync(targetNode);
        perfLogger.Debug?.Write("End covering pop-up detection");

        return isCoveredByPopup;
    }
}
