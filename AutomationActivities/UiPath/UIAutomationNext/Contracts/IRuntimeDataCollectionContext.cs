using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// What the runtime data collection and analysis record of an activity's run: the activity, its
/// timings, the element it was given, the application it runs in and its target.
/// </summary>
internal interface IRuntimeDataCollectionContext
{
    string ActivityInstanceId { get; }

    string ActivityName { get; }

    string ActivityDisplayName { get; }

    int DelayBefore { get; }

    int DelayAfter { get; }

    int Timeout { get; }

    bool ContinueOnError { get; }

    NHealingAgentBehavior HealingAgentBehavior { get; }

    IUiNodeX InputNode { get; }

    bool IsInputUiElementUsed { get; }

    string ScopeIdentifier { get; }

    IUiNodeX ScopeNode { get; }

    ITargetAnchorable Target { get; }
}
