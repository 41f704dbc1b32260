/*
 * Validates a mouse-scroll activity with two independent checks that can both fire in one pass: a
 * movement-unit count below 1, and a searched element that has no target.
 */
using System.Collections.Generic;
using System.Activities;

using UiPath.Shared.Activities;

using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class MouseScrollValidator : IActivityValidator
{
    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        var asMouseScroll = (NMouseScroll)activity;

        // Only a value that can be read here is checked; when TryGetInArgumentValue fails, the
        // rule is skipped. A value of 0 or -3 yields the error, and 1 does not.
        if (asMouseScroll.MovementUnits.TryGetInArgumentValue(out int movementUnits)
            && movementUnits < 1)
        {
            yield return ActivityValidationMessage.Error(
                string.Format(
                    UiPath_UIAutomationNext.ScrollMovementUnitsCanNotBeLowerThan1,
                    UiPath_UIAutomationNext.PropertyScrollMovementUnits));
        }

        if (asMouseScroll.SearchedElement != null && asMouseScroll.SearchedElement.Target == null)
        {
            yield return ActivityValidationMessage.Error(
                string.Format(
                    UiPath_UIAutomationNext.ScrollToElementSearchedElementRequired,
                    UiPath_UIAutomationNext.LabelScrollType,
                    UiPath_UIAutomationNext.ScrollTypeToElement));
        }
    }

    public bool IsEnabled { get; } = true;
}
