/*
 * Declares a contract that produces ActiveWindowData asynchronously, either from a UI node or from
 * a FocusedNodeResult, with cancellation support.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IActiveWindowDataService
{
    Task<ActiveWindowData> GetActiveWindowDataAsync(IUiNodeX activeWindow, CancellationToken token);
    Task<ActiveWindowData> GetActiveWindowDataAsync(FocusedNodeResult activeWindowByTrigger, CancellationToken token);
}
