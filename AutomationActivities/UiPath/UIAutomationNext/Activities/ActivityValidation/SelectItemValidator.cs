/*
 * Yields a missing-required-field error when an NSelectItem activity's Item argument is empty,
 * labelled with the SelectItemLabel resource rather than a Property resource.
 */
using System.Collections.Generic;
using System.Activities;

using UiPath.Shared.Activities;

using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class SelectItemValidator : IActivityValidator
{
    public bool IsEnabled => true;

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        // The cast runs lazily, on first enumeration.
        var asSelectItem = (NSelectItem)activity;

        if (asSelectItem.Item.IsEmpty())
        {
            yield return ActivityValidationMessage.MissingRequiredFieldError(
                UiPath_UIAutomationNext.SelectItemLabel,
                nameof(NSelectItem.Item));
        }
    }
}
