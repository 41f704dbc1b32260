using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Tells a test run of the robot about the activities that start, end and fail, when testing is on.
/// </summary>
internal interface IRuntimeTestingIntegrationService
{
    bool IsEnabled { get; }

    /// <summary>The testing service that the robot handed in, or null.</summary>
    object TestingService { get; }

    void ActivityStart(IRuntimeDataCollectionContext runtimeContext, IActivityData activityData);

    Task ActivityEndAsync(string activityInstanceId, CancellationToken token);

    Task ActivityFaultedAsync(string activityInstanceId, Exception exception, CancellationToken token);
}
