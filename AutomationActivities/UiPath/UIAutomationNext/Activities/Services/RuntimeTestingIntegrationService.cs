using UiPath.Platform;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// The integration with the external testing service of the robot: when the platform offers the
/// testing service's contract, the package's testing service hears the activities that start, end
/// and fail, and the platform hands it to the testing activities.
/// </summary>
internal class RuntimeTestingIntegrationService : IRuntimeTestingIntegrationService
{
    private const string TestingServiceContractName = "UiPath.Platform.UIAutomation.IUIAutomationTestingService";

    private readonly UIAutomationTestingService _testingService = IsFeatureEnabled ? new UIAutomationTestingService() : null;

    /// <summary>
    /// On when the platform that the robot loaded offers the testing service's contract; an older
    /// platform lacks it. Looked up by name, so the check itself loads no testing type.
    /// </summary>
    public static bool IsFeatureEnabled { get; } = typeof(ServiceResolver).Assembly.GetType(TestingServiceContractName) != null;

    public bool IsEnabled => _testingService != null;

    public object TestingService => _testingService;

    public void ActivityStart(IRuntimeDataCollectionContext runtimeContext, IActivityData activityData) => _testingService.ActivityStarted(runtimeContext);

    public Task ActivityEndAsync(string activityInstanceId, CancellationToken token)
    {
        _testingService.ActivityEnded(activityInstanceId, null);
        return Task.CompletedTask;
    }

    public Task ActivityFaultedAsync(string activityInstanceId, Exception exception, CancellationToken token)
    {
        _testingService.ActivityEnded(activityInstanceId, exception);
        return Task.CompletedTask;
    }
}
