/*
 * Outcomes of an indicate operation. Success is zero, and the other eleven members name every
 * non-successful outcome.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum IndicateOperationStatusCode
{
    Success,
    Busy,
    Cancelled,
    Unexpected,
    Exception,
    UserConsumptionLimitExceeded,
    PrerequisitesNotMet,
    DetectionFailed,
    ExecutionFailed,
    MatchingFailed,
    ApplicationValidationFailed,
    InvalidRange
}
