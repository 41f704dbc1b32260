/*
 * Command that carries one point, tagged with the simulate-click request type. The point can be
 * set only when the command is created.
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;

[RequestType("simulateClick.command")]
internal class SimulateClickCommand
{
    public PointDto Point { get; init; }
}
