using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Whether the selection screen shows the live screen; one state for the whole designer session.
/// </summary>
internal class SelectionScreenState : ISelectionScreenState
{
    public bool IsLive { get; set; }
}
