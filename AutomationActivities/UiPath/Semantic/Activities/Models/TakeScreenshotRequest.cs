/*
 * Options for capturing a screenshot of a UI node; screenshot definitions stay enabled unless set
 * to false.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

internal class TakeScreenshotRequest
{
    public IUiNodeX Node { get; init; }
    public bool EnableScreenshotDefinitions { get; init; } = true; 
    public bool IsBrowser { get; init; }
    public bool HideTopMostAppWindows { get; init; }
    public int DelayBefore { get; init; }
}
