using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Tells which ways of finding a target an activity may use.
/// </summary>
internal interface ITargetingMethodsService
{
    bool IsImageSupported(SelectionActivityType activityType, TargetType targetType);

    /// <summary>
    /// The target is found only in ways that the activity may use.
    /// </summary>
    bool IsTargetValidForActivity(ITargetAnchorable target, SelectionActivityType activityType);

    /// <summary>
    /// Drops from the target the search steps that the activity may not use.
    /// </summary>
    void CleanSearchSteps(ITargetAnchorable target, SelectionActivityType activityType);
}
