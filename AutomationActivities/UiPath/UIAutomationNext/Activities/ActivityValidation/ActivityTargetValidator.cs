using System.Activities;
using System.Collections.Generic;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

using Properties = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

/// <summary>
/// The check every activity with a target gets, before the checks of its own kind: the selectors
/// written as literals must parse, and the target must be found only in ways the activity's kind
/// may use. An element given at run time replaces the target, so nothing is checked then.
/// </summary>
internal class ActivityTargetValidator : IActivityValidator
{
    private readonly ISelectorService _selectorService;
    private readonly ITargetingMethodsService _targetingMethodsService;

    public ActivityTargetValidator(ISelectorService selectorService, ITargetingMethodsService targetingMethodsService)
    {
        _selectorService = selectorService;
        _targetingMethodsService = targetingMethodsService;
    }

    public bool IsEnabled => true;

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        if (activity is not ITargetBase targetActivity || targetActivity.Target is not { } target)
        {
            yield break;
        }

        if (!targetActivity.InUiElement.IsEmpty())
        {
            yield break;
        }

        foreach (var (argument, propertyName) in new[]
                 {
                     (target.FullSelectorArgument, Properties.PropertySelector),
                     (target.FuzzySelectorArgument, Properties.PropertyFuzzySelector),
                     (target.ScopeSelectorArgument, Properties.PropertyScopeSelector),
                 })
        {
            // Only literals can be read before the run; an empty one means the method is not used.
            if (argument.TryGetInArgumentValue(out string selector)
                && !string.IsNullOrWhiteSpace(selector)
                && !_selectorService.TryCreate(selector, out _))
            {
                yield return ActivityValidationMessage.Error(string.Format(Properties.SelectorIsInvalid,
                    Properties.PropertyTarget + "." + propertyName));
            }
        }

        var activityType = activity.GetType().ToSelectionActivityType();
        if (activityType != default && _targetingMethodsService?.IsTargetValidForActivity(target, activityType) == false)
        {
            yield return ActivityValidationMessage.Warning(Properties.TargetMethodNotSupportedByActivity);
        }
    }
}
