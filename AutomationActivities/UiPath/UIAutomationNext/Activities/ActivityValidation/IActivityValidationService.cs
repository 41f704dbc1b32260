/*
 * Service contract where validators and constraint providers are registered and then applied to
 * workflow activities. Validate has an overload for each of the three System.Activities metadata
 * kinds, plus a generic form that returns a bool for one validator type.
 */
using System.Activities;
using System.Activities.Validation;
using System.Collections.Generic;

using UiPath.UIAutomationNext.Activities.ActivityConstraintsValidation;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal interface IActivityValidationService : IService
{
    void Register(IActivityValidator validator);

    void Validate(ActivityMetadata metadata, Activity activity);

    void Validate(CodeActivityMetadata metadata, Activity activity);

    void Validate(NativeActivityMetadata metadata, Activity activity);

    bool Validate<T>(Activity activity) where T : IActivityValidator;

    IEnumerable<IActivityConstraintProvider> ConstraintProviders { get; }

    /// <summary>
    /// The type parameter T has no constraint, unlike the one on the generic Validate.
    /// </summary>
    void Register<T>(IActivityConstraintProvider provider);

    IEnumerable<Constraint> GetConstraints(Activity activity);
}
