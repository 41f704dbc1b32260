/*
 * Adds a form-fill rule to the shared input-mode validation: an empty DataSource on the activity
 * yields a missing-required-field error.
 */
using System.Collections.Generic;

using UiPath.Semantic.Activities;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class FillFormValidator : TargetWithInputModeValidator
{
    public FillFormValidator(ISelectorService selectorService) : base(selectorService)
    {
    }

    /// <summary>
    /// Enumerated by the base class after its interaction-mode check, so this error follows any
    /// base error; the cast throws for activities other than NFillForm.
    /// </summary>
    protected override IEnumerable<ActivityValidationMessage> Validate(ITargetWithInputMode withInputMode)
    {
        var asFillForm = (NFillForm)withInputMode;

        if (asFillForm.DataSource.IsEmpty())
        {
            yield return ActivityValidationMessage.MissingRequiredFieldError(
                UiPath_UIAutomationNext.PropertyDataSource, nameof(NFillForm.DataSource));
        }
    }
}
