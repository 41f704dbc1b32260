/*
 * Gives the result codes of a field validation. Valid and Unvalidated carry no description. Each
 * of the four failure codes carries a LocalizedDescription resource key that names its cause: a
 * mismatched value, or a failure to infer a date, find the target or infer a check state.
 */
using UiPath.Semantic.Activities.Collection;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Attributes;
using Localization = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.Semantic.Activities.Enums;

internal enum FieldValidationResultCode
{
    Valid,
    Unvalidated,

    [LocalizedDescription(nameof(Localization.FieldValidationMismatch))]
    ValueMismatch,

    [LocalizedDescription(nameof(Localization.FieldValidationFailedToInferDate))]
    FailedToInferDate,

    [LocalizedDescription(nameof(Localization.FieldValidationFailedToFindTarget))]
    FailedToFindTarget,

    [LocalizedDescription(nameof(Localization.FieldValidationFailedToInferCheckState))]
    FailedToInferCheckState
}
