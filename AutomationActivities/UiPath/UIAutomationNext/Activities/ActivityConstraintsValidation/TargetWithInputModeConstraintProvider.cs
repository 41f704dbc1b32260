/*
 * Supplies workflow validation constraints for TargetWithInputMode activities. Any other activity
 * gets no constraints, and a matching one gets a constraint tied to the click-offset warning for
 * simulate input.
 */
using System.Activities.Validation;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityConstraintsValidation
{
    class TargetWithInputModeConstraintProvider : IActivityConstraintProvider
    {
        public IEnumerable<Constraint> GetConstraints(System.Activities.Activity activity)
        {
            var targetWithInputModeActivity = activity as TargetWithInputMode;

            if (targetWithInputModeActivity is null)
            {
                yield break;
            }

            // The predicate is true only when a Target exists and its PointOffset is neither null
            // nor empty, so activities without an offset raise no warning.
            yield return InputModeConstraint.IsPropertyIgnoredSimulate(targetWithInputModeActivity,
                    _activity => _activity.Target is { } target && !target.PointOffset.IsNullOrEmpty(),
                    UiPath_UIAutomationNext.PropertyClickOffsetValidationSimulateWarning);
            
        }
    }
}
