/*
 * Builds validation constraints that walk an activity's parent chain to find its owning
 * application card. When the activity uses simulated input under that card, a condition decides
 * whether to raise the message. The two overloads have opposite polarity: the first raises it when
 * the condition is true, and the second when the condition is false. CanSimulateInput and
 * CanSimulatePointOffset are predicates of the kind the second overload expects.
 */
using System.Activities;
using System.Activities.Validation;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities;

internal static class InputModeConstraint
{
    public static Constraint IsPropertyIgnoredSimulate<T>(T activity, Func<T, bool> condition, string message)
        where T : TargetWithInputMode
    {
        return ActivityConstraints.CheckParentChain<Activity, NApplicationCard>(
            (scope, card) => FindOwnerAppCard(activity, scope, card),
            appCard => !activity.UsesSimulate(appCard) || !(condition(activity)), card => message, true);
    }

    public static Constraint IsPropertyIgnoredSimulate<T>(T activity, ISelectorService selectorService, Func<ISelectorService, T, NApplicationCard, bool> condition, string message) 
        where T : TargetWithInputMode
    {
        return ActivityConstraints.CheckParentChain<Activity, NApplicationCard>(
            (scope, card) => FindOwnerAppCard(activity, scope, card),
            appCard => !activity.UsesSimulate(appCard) || condition(selectorService, activity, appCard), card => message, true);
    }
    
    /// <summary>
    /// Once a card is found, it is kept for the rest of the chain. A card in scope counts only when
    /// the target has no scope GUID or the GUIDs match; any other scope gives null.
    /// </summary>
    public static NApplicationCard? FindOwnerAppCard(ITargetBase target, Activity? scope, NApplicationCard? foundCard)
    {
        if (foundCard != null) return foundCard;
        if (scope is not NApplicationCard ac) return null;
        var guid = target.GetScopeGuid();
        return guid == null || ac.ScopeGuid == guid ? ac : null;
    }

    /// <summary>
    /// Only a plain left click with no modifiers qualifies, so Click with the right button gives
    /// false.
    /// </summary>
    internal static bool CanSimulateInput(NClickType type, NMouseButton button, NKeyModifiers modifiers)
    {
        return type == NClickType.Click && button == NMouseButton.Left && modifiers == NKeyModifiers.None;
    }

    internal static bool CanSimulatePointOffset(ISelectorService selectorService, TargetWithInputMode targetWithInputMode, NApplicationCard appCard)
    {
        // A null target gives null, which is not false, so a missing target or an empty offset
        // counts as simulatable.
        if (targetWithInputMode.Target?.PointOffset.IsNullOrEmpty() != false)
        {
            return true;
        }
        var app = appCard.TargetApp;
        //last selector of the scope or the target app
        return selectorService.CanSimulatePointOffset(targetWithInputMode.Target?.ScopeSelectorArgument.GetInArgumentValue() ?? app?.Selector.GetInArgumentValue());
    }
}
