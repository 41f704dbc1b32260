/*
 * Command that carries one visibility flag, tagged with the update-region-selection request type.
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;

[RequestType("updateRegionSelection.command")]
internal class UpdateRegionSelectionCommand
{
    public bool IsVisible { get; init; }
}
