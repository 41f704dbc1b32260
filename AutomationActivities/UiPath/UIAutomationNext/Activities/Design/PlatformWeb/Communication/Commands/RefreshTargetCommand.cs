using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;

/// <summary>
/// The state of one target of the editor, sent when it changes on the designer's side alone (its
/// matches shown or its image taken again), while the other targets stay as they are.
/// </summary>
[RequestType("refreshTarget.command")]
internal record RefreshTargetCommand
{
    public static RefreshTargetCommand From(WebTargetViewModel control) => new() { Target = TargetDto.FromViewModel(control) };

    public TargetDto Target { get; init; }
}
