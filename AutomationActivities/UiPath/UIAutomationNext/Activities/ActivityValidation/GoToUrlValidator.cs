/*
 * Yields one missing-required-field error when the Url argument of an NGoToUrl activity is empty,
 * and nothing otherwise.
 */
using System.Collections.Generic;
using System.Activities;

using UiPath.Shared.Activities;

using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class GoToUrlValidator : IActivityValidator
{
    public bool IsEnabled => true;

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        // The cast happens on first enumeration, not when Validate is called.
        var asGoToUrl = (NGoToUrl)activity;
        if (asGoToUrl.Url.IsEmpty())
            yield return ActivityValidationMessage.MissingRequiredFieldError(UiPath_UIAutomationNext.PropertyUrl,
                nameof(NGoToUrl.Url));
    }
}
