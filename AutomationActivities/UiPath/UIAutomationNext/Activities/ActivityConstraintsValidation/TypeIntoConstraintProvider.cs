/*
 * Supplies validation constraints for the type-into activity, and only for it: any other activity
 * yields none. Each constraint walks the parent chain to the owning application card and checks
 * the activity's input mode against its settings. One flags special keys typed under simulate
 * mode; the others warn when a setting is configured that the chosen input mode ignores, such as
 * click-before, clear-before and click offset. The two injected services feed the warning text and
 * the offset check.
 */
using System;
using System.Collections.Generic;
using System.Activities.Validation;

using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityConstraintsValidation;

internal class TypeIntoConstraintProvider : IActivityConstraintProvider
{
    /// <summary>
    /// Read only by GetPropertyValidationWarning to pick the warning template.
    /// </summary>
    private readonly UiPath.UIAutomationNext.Contracts.IInteractionModeService _interactionModeService;
    /// <summary>
    /// Passed into the click-offset constraint so it can test whether the offset can be simulated.
    /// </summary>
    private readonly UiPath.UIAutomationNext.Contracts.ISelectorService _selectorService;

    public TypeIntoConstraintProvider(UiPath.UIAutomationNext.Contracts.IInteractionModeService interactionModeService, UiPath.UIAutomationNext.Contracts.ISelectorService selectorService)
    {
        _interactionModeService = interactionModeService;
        _selectorService = selectorService;
    }

    /// <summary>
    /// Lazy iterator: the constraints are built as callers enumerate, always four of them and in
    /// this order for a type-into activity.
    /// </summary>
    public IEnumerable<Constraint> GetConstraints(System.Activities.Activity activity)
    {
        if (activity is not NTypeInto typeInto)
        {
            yield break;
        }

        yield return IsSimulateValid(typeInto);
        // Warns when click-before is set to something other than empty or default under simulate
        // or window-message input; the text depends on hardware-event availability.
        yield return IsPropertyIgnored(typeInto, a => !a.ClickBeforeMode.IsEmptyOrDefault(default(NClickMode)), GetPropertyValidationWarning(UiPath_UIAutomationNext.PropertyClickBefore));
        yield return InputModeConstraint.IsPropertyIgnoredSimulate(typeInto, a => !a.EmptyFieldMode.IsEmptyOrNonDefault(default(NEmptyFieldMode)), UiPath_UIAutomationNext.PropertyClearBeforeSimulateWarning);
        // The offset check passes when click-before is empty or default, or when the point offset
        // can be simulated.
        yield return InputModeConstraint.IsPropertyIgnoredSimulate(typeInto, _selectorService, (selectorService, targetAnchorable, appCard) => targetAnchorable.ClickBeforeMode.IsEmptyOrDefault(default(NClickMode)) || InputModeConstraint.CanSimulatePointOffset(selectorService, targetAnchorable, appCard), UiPath_UIAutomationNext.PropertyClickOffsetValidationSimulateWarning);
    }

    /// <summary>
    /// Chooses one of two templates by whether the hardware-events mode is available, then formats
    /// the property name into it, e.g. PropertyClickBefore.
    /// </summary>
    protected string GetPropertyValidationWarning(string propertyName)
    {
        return string.Format(_interactionModeService.IsAvailable(NChildInteractionMode.HardwareEvents) ? UiPath_UIAutomationNext.PropertyValidationHardwareEventsDebuggerApiWarning : UiPath_UIAutomationNext.PropertyValidationDebuggerApiWarning, propertyName);
    }

    private static Constraint IsSimulateValid(NTypeInto activity)
    {
        // The check predicate is the negation of OnCheckSimulateValid, so it fails exactly when
        // simulate input is used with special keys in the text; the final flag passed is false
        // here and true in IsPropertyIgnored.
        return ActivityConstraints.CheckParentChain<System.Activities.Activity, NApplicationCard>((scope, card) => InputModeConstraint.FindOwnerAppCard(activity, scope, card), card => !OnCheckSimulateValid(activity, card), _ => string.Format(UiPath_UIAutomationNext.TypeIntoSpecialKeysInvalidInputMode, UiPath_UIAutomationNext.InteractionModeSimulate, UiPath_UIAutomationNext.PropertyInteractionMode), false);
    }

    private static Constraint IsPropertyIgnored<T>(T activity, Func<T, bool> condition, string message)
        where T : TargetWithInputMode
    {
        // Passes unless both hold: the activity uses simulate or window messages, and the
        // condition reports the property as set.
        return ActivityConstraints.CheckParentChain<System.Activities.Activity, NApplicationCard>((scope, card) => InputModeConstraint.FindOwnerAppCard(activity, scope, card), card => !UsesSimulateOrWindowsMessages(activity, card) || !condition(activity), _ => message, true);
    }

    private static bool OnCheckSimulateValid(NTypeInto typeInto, System.Activities.Activity scope)
    {
        // Both must hold; the text is read through AsString before the special-key scan.
        return typeInto.UsesSimulate(scope) && SpecialKeyHelper.IsSpecialKeyUsed(typeInto.Text.AsString());
    }

    private static bool UsesSimulateOrWindowsMessages(ITargetWithInputMode activity, System.Activities.Activity scope)
    {
        // True if either input mode applies, so window-message input is treated like simulate for
        // ignored properties.
        return activity.UsesSimulate(scope) || activity.UsesWindowsMessages(scope);
    }
}
