/*
 * Requires the click offset of an SAP click-picture activity to be anchored at the top-left
 * position, and puts any other position's name into the error message.
 */
using System.Collections.Generic;
using System.Activities;

using UiPath.Shared.Activities;

using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class NSAPClickPictureOnScreenValidator : IActivityValidator
{
    public bool IsEnabled => true;

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        PointOffset pointOffset = ((NSAPClickPictureOnScreen)activity).Target?.PointOffset;
        // The property pattern fails when Target or PointOffset is null, so a missing offset
        // passes without a message.
        if (pointOffset is { Position: not NPosition.TopLeft })
        {
            yield return ActivityValidationMessage.Error(
                string.Format(UiPath_UIAutomationNext.SAPClickPictureOnScreenPositionMustBeTopLeftMessage,
                    pointOffset.Position.ToString()));
        }
    }
}
