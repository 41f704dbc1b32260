using System.Collections.Generic;
using UiPath.Shared.Orchestrator;

namespace UiPath.UIAutomationNext.Orchestrator.Rest;

/// <summary>
/// What a call to Orchestrator needs: its address, the robot's key, the headers that the robot
/// sends and the provider of the access token.
/// </summary>
internal class OrchestratorContext
{
    public IAccessProvider AccessProvider { get; set; }

    public IDictionary<string, string> DefaultHeaders { get; set; }

    public string OrchestratorUri { get; set; }

    public string RobotKey { get; set; }
}
