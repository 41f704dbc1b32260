/*
 * Carries no data, so the request type on the class alone identifies this offset-point drag
 * command.
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;

[RequestType("startOffsetPointDrag.command")]
internal class StartOffsetPointDragCommand
{
}
