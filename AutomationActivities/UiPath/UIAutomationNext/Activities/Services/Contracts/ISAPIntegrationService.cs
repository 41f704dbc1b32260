using UiPath.Robot.Activities.Api;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

/// <summary>
/// The robot's SAP integration: whether it is on, from the executor runtime it was given.
/// </summary>
internal interface ISAPIntegrationService
{
    bool IsEnabled { get; }

    void SetIntegrationRuntime(IExecutorRuntime executorRuntime);
}
