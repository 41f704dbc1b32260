/*
 * Command that carries one rectangle, tagged with the update-drawing-area request type. The
 * rectangle can be set only when the command is created.
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;

[RequestType("updateDrawingArea.command")]
internal class UpdateDrawingAreaCommand
{
    public RectangleDto DrawingArea { get; init; }
}
