/*
 * Requires an SAP logon activity's target application to have both a file path and connection
 * arguments, yielding one missing-field error for each absent value.
 */
using System.Collections.Generic;
using System.Activities;

using UiPath.Shared.Activities;

using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class NSAPLogonValidator : IActivityValidator
{
    public bool IsEnabled => true;

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        var sapActivity = (NSAPLogon)activity;

        // A null TargetApp makes the first operand true, so the second is never evaluated; the
        // Arguments check below works the same way.
        if (sapActivity.TargetApp?.FilePath == null || sapActivity.TargetApp.FilePath.IsEmpty())
        {
            yield return ActivityValidationMessage.MissingRequiredFieldError(
                UiPath_UIAutomationNext.PropertySAPLogonPath,
                "FilePath");
        }
        
        if (sapActivity.TargetApp?.Arguments == null || sapActivity.TargetApp.Arguments.IsEmpty())
        {
            yield return ActivityValidationMessage.MissingRequiredFieldError(
                UiPath_UIAutomationNext.PropertySAPLogonConnection,
                "Arguments");
        }
    }
}
