/*
 * Yields one missing-required-field error when an NSetRuntimeBrowser activity has no BrowserType
 * set; any value that is set passes, because the browser type itself is not examined.
 */
using System.Collections.Generic;
using System.Activities;

using UiPath.Shared.Activities;

using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class SetRuntimeBrowserValidator : IActivityValidator
{
    public bool IsEnabled => true;

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        // The cast is deferred until enumeration.
        var asSetBrowser = (NSetRuntimeBrowser)activity;

        if (asSetBrowser.BrowserType.IsEmpty())
            yield return ActivityValidationMessage.MissingRequiredFieldError(
                UiPath_UIAutomationNext.PropertyBrowserType,
                nameof(NSetRuntimeBrowser.BrowserType));
    }
}
