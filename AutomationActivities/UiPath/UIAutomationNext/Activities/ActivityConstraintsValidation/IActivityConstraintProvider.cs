using System.Activities;
using System.Activities.Validation;
using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Activities.ActivityConstraintsValidation;

/// <summary>
/// Provides constraints for UiPath validation system.
/// See also <see cref="Constraint"/>
/// </summary>
internal interface IActivityConstraintProvider
{
    /// <summary>
    /// Returns the constraints that apply to the given activity.
    /// </summary>
    IEnumerable<Constraint> GetConstraints(Activity activity);
}
