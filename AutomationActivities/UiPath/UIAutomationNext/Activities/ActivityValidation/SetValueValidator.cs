/*
 * Extends the shared input-mode validation with a set-value rule: an empty Value argument yields a
 * missing-required-field error after any interaction-mode error from the base class.
 */
using System.Collections.Generic;

using UiPath.Semantic.Activities;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class SetValueValidator : TargetWithInputModeValidator
{
    public SetValueValidator(ISelectorService selectorService) : base(selectorService)
    {
    }

    protected override IEnumerable<ActivityValidationMessage> Validate(ITargetWithInputMode withInputMode)
    {
        // Only NSetValue activities are expected here; any other type throws during enumeration.
        var asSetValueMethod = (NSetValue)withInputMode;

        if (asSetValueMethod.Value.IsEmpty())
        {
            yield return ActivityValidationMessage.MissingRequiredFieldError(UiPath_UIAutomationNext.PropertyValue,
                nameof(NSetValue.Value));
        }
    }
}
