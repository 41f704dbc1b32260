using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;

/// <summary>
/// Sends the helper's own state: the activity the targets are edited for, whether the edits can be
/// confirmed, and whether the new experience is on.
/// </summary>
[RequestType("refreshHelper.command")]
internal class RefreshHelperCommand
{
    public SelectionActivityType ActivityType { get; init; }

    public bool CanConfirm { get; init; }

    public bool IsNewExperienceEnabled { get; init; }
}
