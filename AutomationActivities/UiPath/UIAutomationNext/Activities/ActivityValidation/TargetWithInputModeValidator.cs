/*
 * Base for validators of activities that have a target and an interaction mode. The public
 * Validate yields an error when the internal interaction mode is used with a non-Chromium browser,
 * then passes on whatever the subclass's protected Validate overload yields. The default overload
 * yields nothing.
 */
using System.Collections.Generic;
using System.Activities;
using System.Linq;

using UiPath.Shared.Activities;

using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal abstract class TargetWithInputModeValidator : IActivityValidator
{
    public bool IsEnabled { get; } = true;

    protected TargetWithInputModeValidator(ISelectorService selectorService)
    {
        SelectorService = selectorService;
    }

    protected ISelectorService SelectorService { get; }

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        ITargetWithInputMode withInputMode = (ITargetWithInputMode)activity;

        // Every condition must hold: internal mode, no input UI element, a readable scope
        // selector, and a browser type from GetBrowserType that is not Chromium. A scope selector
        // that is missing or cannot be read skips the error.
        if (withInputMode.InteractionMode == NChildInteractionMode.NInternal
            && withInputMode.InUiElement.IsEmpty()
            && withInputMode.Target?.ScopeSelectorArgument != null
            && withInputMode.Target.ScopeSelectorArgument.TryGetInArgumentValue(out string selector)
            && !SelectorService.GetBrowserType(selector, true).IsChromium())
        {
            yield return ActivityValidationMessage.Error(string.Format(
                UiPath_UIAutomationNext.PropertyInteractionModeDebuggerNotSupported,
                UiPath_UIAutomationNext.InteractionModeDebuggerApi));
        }

        foreach (var validationError in Validate(withInputMode))
        {
            yield return validationError;
        }
    }

    protected virtual IEnumerable<ActivityValidationMessage> Validate(ITargetWithInputMode withInputMode)
    {
        return Enumerable.Empty<ActivityValidationMessage>();
    }
}
