/*
 * Carries no data, so the request type on the class alone identifies this region selection
 * command.
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;

[RequestType("endRegionSelectionDrag.command")]
internal class EndRegionSelectionCommand
{
}
