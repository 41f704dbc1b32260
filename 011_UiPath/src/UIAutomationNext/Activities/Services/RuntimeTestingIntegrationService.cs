using UiPath.Platform;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// The integration with the external testing service of the robot.
/// </summary>
internal class RuntimeTestingIntegrationService
{
    private const string TestingServiceContractName = "UiPath.Platform.UIAutomation.IUIAutomationTestingService";

    /// <summary>
    /// On when the platform that the robot loaded offers the testing service's contract; an older
    /// platform lacks it. Looked up by name, so the check itself loads no testing type.
    /// </summary>
    public static bool IsFeatureEnabled { get; } = typeof(ServiceResolver).Assembly.GetType(TestingServiceContractName) != null;
}
