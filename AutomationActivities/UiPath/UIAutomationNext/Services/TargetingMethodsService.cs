using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services;

/// <summary>
/// The search steps that an activity may use, as the selection offers them: no image search where
/// the activity takes no image, no text search where it takes no text. Anchors are searched for
/// any activity.
/// </summary>
internal class TargetingMethodsService : ITargetingMethodsService
{
    public bool IsImageSupported(SelectionActivityType activityType, TargetType targetType)
        => TargetSearchStepHelper.IsImageSupported(activityType);

    public bool IsTargetValidForActivity(ITargetAnchorable target, SelectionActivityType activityType)
        => ((ITarget)target).GetTargetAndAnchors().All(t => !GetUnsupportedSteps(t, activityType).Any(t.IsValid));

    public void CleanSearchSteps(ITargetAnchorable target, SelectionActivityType activityType)
    {
        foreach (var t in ((ITarget)target).GetTargetAndAnchors())
        {
            foreach (var step in GetUnsupportedSteps(t, activityType).Where(t.IsEnabled))
            {
                t.Disable(step);
            }
        }
    }

    private static IEnumerable<TargetSearchSteps> GetUnsupportedSteps(ITarget target, SelectionActivityType activityType)
    {
        var type = target.IsAnchor() ? SelectionActivityType.UnKnown : activityType;
        if (!TargetSearchStepHelper.IsImageSupported(type))
        {
            yield return TargetSearchSteps.Image;
        }

        if (!TargetSearchStepHelper.IsTextSupported(type, target.TargetType))
        {
            yield return TargetSearchSteps.TextFindAll;
        }
    }
}
