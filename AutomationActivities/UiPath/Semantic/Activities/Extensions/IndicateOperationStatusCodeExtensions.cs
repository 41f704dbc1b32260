/*
 * Converts an IndicateOperationStatusCode to the PasteOperationStatusCode of the same name, one to
 * one except for the cases noted on the mapping.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext.API.Enums;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class IndicateOperationStatusCodeExtensions
    {
        /// <summary>
        /// Busy has no paste counterpart and becomes Unexpected, as does any value not listed. A
        /// SchemaMatchingExecutionStatusCode.Busy, which ToIndicateOperationStatusCode keeps as
        /// Busy, therefore ends up as Unexpected when passed through both conversions.
        /// </summary>
        public static PasteOperationStatusCode ToPasteOperationStatusCode(this IndicateOperationStatusCode statusCode) => statusCode switch
        {
            IndicateOperationStatusCode.Success => PasteOperationStatusCode.Success,
            IndicateOperationStatusCode.Busy => PasteOperationStatusCode.Unexpected,
            IndicateOperationStatusCode.Cancelled => PasteOperationStatusCode.Cancelled,
            IndicateOperationStatusCode.Unexpected => PasteOperationStatusCode.Unexpected,
            IndicateOperationStatusCode.UserConsumptionLimitExceeded => PasteOperationStatusCode.UserConsumptionLimitExceeded,
            IndicateOperationStatusCode.PrerequisitesNotMet => PasteOperationStatusCode.PrerequisitesNotMet,
            IndicateOperationStatusCode.DetectionFailed => PasteOperationStatusCode.DetectionFailed,
            IndicateOperationStatusCode.ExecutionFailed => PasteOperationStatusCode.ExecutionFailed,
            IndicateOperationStatusCode.MatchingFailed => PasteOperationStatusCode.MatchingFailed,
            IndicateOperationStatusCode.Exception => PasteOperationStatusCode.Exception,
            IndicateOperationStatusCode.ApplicationValidationFailed => PasteOperationStatusCode.ApplicationValidationFailed,
            _ => PasteOperationStatusCode.Unexpected,
        };
    }
}
