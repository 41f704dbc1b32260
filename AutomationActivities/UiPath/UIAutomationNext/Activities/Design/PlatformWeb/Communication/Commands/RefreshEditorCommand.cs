/*
 * Packages web target view models as the payload of the refreshEditor command, converting each
 * control into a target DTO in the same order.
 */
using System.Linq;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.API.Models;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;

[RequestType("refreshEditor.command")]
internal record RefreshEditorCommand
{
    /// <summary>
    /// A null array throws in Select; an empty array yields empty Targets.
    /// </summary>
    public static RefreshEditorCommand From(WebTargetViewModel[] controls)
    {
        return new RefreshEditorCommand
        {
            Targets = controls
                .Select(TargetDto.FromViewModel)
                .ToArray()
        };
    }

    public TargetDto[] Targets { get; init; }
}
