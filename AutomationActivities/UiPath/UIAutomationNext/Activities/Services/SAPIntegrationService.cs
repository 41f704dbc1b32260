using UiPath.Robot.Activities.Api;
using UiPath.SAP;
using UiPath.UIAutomationNext.Activities.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// The robot's SAP integration, as the executor runtime sets it: on, the driver's system object
/// reaches SAP GUI through the SAP connectivity SDK with the robot's side of the integration; off,
/// it reaches SAP GUI directly.
/// </summary>
internal class SAPIntegrationService : ISAPIntegrationService
{
    private readonly IUiSystem _uiSystem;

    public SAPIntegrationService(IUiSystem uiSystem)
    {
        _uiSystem = uiSystem;
    }

    public bool IsEnabled { get; private set; }

    public void SetIntegrationRuntime(IExecutorRuntime executorRuntime)
    {
        var runTimeApi = executorRuntime?.SapIntegration;
        IsEnabled = runTimeApi != null;
        if (IsEnabled)
        {
            SapConnectivitySdkBridge.SetSapIntegrationOn(_uiSystem, runTimeApi);
        }
        else
        {
            SapConnectivitySdkBridge.SetSapIntegrationOff(_uiSystem);
        }
    }
}
