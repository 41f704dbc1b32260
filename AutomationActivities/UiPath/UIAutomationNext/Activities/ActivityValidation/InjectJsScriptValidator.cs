/*
 * Yields a missing-required-field error, keyed to the ScriptCode property name, when an
 * NInjectJsScript activity has no script code set.
 */
using System.Collections.Generic;
using System.Activities;

using UiPath.Shared.Activities;

using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class InjectJsScriptValidator : IActivityValidator
{
    public bool IsEnabled => true;

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        var asInject = (NInjectJsScript)activity;
        // Only emptiness is checked; the script content itself is not inspected.
        if (asInject.ScriptCode.IsEmpty())
            yield return ActivityValidationMessage.MissingRequiredFieldError(UiPath_UIAutomationNext.PropertyScriptCode,
                nameof(NInjectJsScript.ScriptCode));
    }
}
