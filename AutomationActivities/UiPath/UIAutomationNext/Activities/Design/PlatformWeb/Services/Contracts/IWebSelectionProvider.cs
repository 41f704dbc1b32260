using UiPath.Shared.Recorder.Contracts;
using UiPath.UIAutomationNext.Recorder.Contracts;
using UiPath.Shared.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;

internal interface IWebSelectionProvider : IDriverSelectionProvider, ISelectionProvider, ISelectionInputProvider, ISelectionWindowAwareness, ITopMostWindowNotifier
{
    /// <summary>
    /// Mouse click registered during selection
    /// </summary>
    event EventHandler<MouseInputEventArgs> MouseClick;

    /// <summary>
    /// Start & end of drag events if Selection UI is dragable
    /// </summary>
    event EventHandler Resizing;
    /// <summary>
    /// Resizing marks the start of a drag and Resized its end, so handlers see them in that order.
    /// </summary>
    event EventHandler Resized;
}
