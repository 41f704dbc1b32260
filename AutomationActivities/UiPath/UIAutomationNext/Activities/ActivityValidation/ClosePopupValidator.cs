/*
 * Warns when a close-popup activity has no preferred buttons. A null list and an empty list give
 * the same warning, so the activity still validates. Any activity other than NClosePopup makes the
 * cast throw.
 */
using System.Activities;
using System.Collections.Generic;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

using Properties = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

internal class ClosePopupValidator : IActivityValidator
{
    public bool IsEnabled => true;

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        var model = (NClosePopup)activity;

        if (model.PreferredButtons is null || model.PreferredButtons.IsEmpty())
        {
            yield return ActivityValidationMessage.Warning(
                string.Format(Properties.ThisIsRequired, Properties.PropertyPopupPreferredButtons));
        }
    }
}
