/*
 * Contract for one validator: an enabled flag and the messages it produces for an activity.
 */
using System.Activities;
using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal interface IActivityValidator
{
    bool IsEnabled { get; }

    IEnumerable<ActivityValidationMessage> Validate(Activity activity);
}
