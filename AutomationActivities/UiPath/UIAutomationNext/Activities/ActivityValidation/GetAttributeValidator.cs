/*
 * Reports a missing-required-field error when a get-attribute activity's Attribute argument is
 * empty; no other property is checked.
 */
using System;
using System.Collections.Generic;
using System.Activities;

using UiPath.Shared.Activities;

using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class GetAttributeValidator : IActivityValidator
{
    public bool IsEnabled => true;

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        // Because the method is an iterator, this cast runs only on enumeration and throws there
        // for other activity types.
        var asAttribute = (NGetAttributeBase)activity;
        if (asAttribute.Attribute.IsEmpty())
            yield return ActivityValidationMessage.MissingRequiredFieldError(UiPath_UIAutomationNext.PropertyAttribute,
                nameof(NGetAttributeBase.Attribute));
    }
}
