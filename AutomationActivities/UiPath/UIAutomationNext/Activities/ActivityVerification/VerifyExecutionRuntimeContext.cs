using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.ActivityVerification;

/// <summary>
/// Values for one verification run. They are set once through init-only properties and only read
/// afterwards.
/// </summary>
internal class VerifyExecutionRuntimeContext : IVerifyExecutionRuntimeContext
{
    public TargetAnchorable Target { get; init; }

    public NVerifyMode Mode { get; init; }

    public bool IsRetryEnabled { get; init; }

    public bool IsLooseTarget { get; init; }

    public int Timeout { get; init; }

    public int DelayBefore { get; init; }

    public string ExpectedText { get; init; }

    public bool IsAutoAvailable { get; init; }

    public string DisplayName { get; init; }
}
