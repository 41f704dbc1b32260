using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// How an activity's run is verified: the element to check and how, resolved for this run.
/// </summary>
internal interface IVerifyExecutionRuntimeContext
{
    TargetAnchorable Target { get; }

    NVerifyMode Mode { get; }

    bool IsRetryEnabled { get; }

    bool IsLooseTarget { get; }

    /// <summary>
    /// In milliseconds.
    /// </summary>
    int Timeout { get; }

    /// <summary>
    /// In milliseconds.
    /// </summary>
    int DelayBefore { get; }

    string ExpectedText { get; }

    bool IsAutoAvailable { get; }

    string DisplayName { get; }
}
