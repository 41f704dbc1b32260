/*
 * Reports an error when a drag-and-drop activity has no destination target. Only null is checked,
 * not the destination's contents. Any activity other than NDragAndDrop makes the cast throw.
 */
using System.Activities;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

using Properties = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

internal class DragAndDropValidator : IActivityValidator
{
    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        var model = (NDragAndDrop)activity;

        if (model.DestinationTarget == null)
        {
            yield return ActivityValidationMessage.Error(
                string.Format(Properties.ThisIsRequired, Properties.PropertyDestinationTarget));
        }
    }

    public bool IsEnabled => true;
}
