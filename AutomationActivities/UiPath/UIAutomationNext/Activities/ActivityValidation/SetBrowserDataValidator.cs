/*
 * Reports an error when an NSetBrowserData activity's SessionData is empty, using the generic
 * FieldMustBeSetMessage format instead of the missing-required-field helper.
 */
using System.Collections.Generic;
using System.Activities;

using UiPath.Shared.Activities;

using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class SetBrowserDataValidator : IActivityValidator
{
    public bool IsEnabled { get; } = true;

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        var nActivity = (NSetBrowserData)activity;
        if (nActivity.SessionData.IsEmpty())
        {
            // Passes an empty string where other validators pass a property name.
            yield return ActivityValidationMessage.Error(string.Format(UiPath_UIAutomationNext.FieldMustBeSetMessage, UiPath_UIAutomationNext.PropertySessionData), "");
        }
    }
}
