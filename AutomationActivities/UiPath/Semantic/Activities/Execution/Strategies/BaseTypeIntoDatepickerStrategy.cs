/*
 * Shared base for strategies that type a date into a date picker. It builds the text to type from
 * the source value in the target's own date format, and it validates by comparing parsed dates
 * instead of strings. Retries re-run the subclass's typing action at most twice, with a delay that
 * grows with the attempt number. They happen only for mismatches on non-standard date inputs.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Utils;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Execution.Strategies
{
    internal abstract class BaseTypeIntoDatepickerStrategy : BaseStrategy
    {
        private const int RetryExecutionDelayMs = 50;

        protected BaseTypeIntoDatepickerStrategy(
            IExecutionActionService executionActionService,
            IExecutionInteractionService executionInteractionService,
            IDOMExtractLiveValueService liveValueService)
            : base(executionActionService, executionInteractionService, liveValueService)
        {
        }

        protected override int MaxRetryCount => 2;

        /// <summary>
        /// Returns the text to type and the parsed source date. An empty string means the target
        /// has no usable date format, the source cannot be parsed in it, or the adjusted format
        /// cannot render the date. The date is MinValue when datetime info is missing, and
        /// otherwise whatever the source parse produced.
        /// </summary>
        protected static (string, DateTime) GetValueToType(IExecutionContext context)
        {
            var date = DateTime.MinValue;
            if (!context.Matching.TargetElement.TryGetDateTimeInfo(out var originalDateTimeInfo) || originalDateTimeInfo?.FormatInfo == null)
                return (string.Empty, date);

            if (!context.Matching.SourceElement.TryGetValueAsDatetime(originalDateTimeInfo.FormatInfo, out date))
                return (string.Empty, date);

            var isStandardDateTime = originalDateTimeInfo.Type.IsStandardDateTimeType();

            var formatInfo = originalDateTimeInfo.FormatInfo;
            var expandedFormat = DateTimeHelper.ExpandFormat(formatInfo.Format);
            var culture = formatInfo.FormatInfo;
            // For standard date/time inputs, the format is trimmed of the sections that the
            // min/max bounds and the browser disable.
            if (isStandardDateTime)
                expandedFormat = DateTimeUtils.TrimDateTimeDisabledSections(expandedFormat, originalDateTimeInfo.MinDate, originalDateTimeInfo.MaxDate, context.BrowserType);
            var adjustedDateTimeInfo = new SemaDateTimeFormatInfo(expandedFormat, culture);

            var isSupported = DateTimeHelper.TryGetDateStringFromDateTime(date, adjustedDateTimeInfo, out var value);
            if (!isSupported)
                return (string.Empty, date);

            // For standard inputs, a right-key token is added after the year when there is no max
            // date or the browser does not support disabled sections.
            if (isStandardDateTime && (originalDateTimeInfo.MaxDate.IsNullOrEmpty() || !context.BrowserType.SupportsDateTimeDisabledSections()))
                value = InsertRightButtonIntoDateTimeValue(expandedFormat, value);

            return (value, date);
        }

        protected override Task<bool> ShouldRetryAsync(IExecutionContext context, FieldExecutionResult result, CancellationToken token)
        {
            if (ValidateField(context, result) != FieldValidationResultCode.ValueMismatch)
                return Task.FromResult(false);

            // Standard inputs are never retried. If the datetime info cannot be read, the field is
            // treated as non-standard, so a mismatch is retried.
            var isStandardDateTime = context.Matching.TargetElement.TryGetDateTimeInfo(out var originalInfo) && originalInfo.Type.IsStandardDateTimeType();
            return Task.FromResult(!isStandardDateTime);
        }

        protected override FieldValidationResultCode ValidateField(IExecutionContext context, FieldExecutionResult result)
        {
            if (!result.TargetValue.IsValid)
                return FieldValidationResultCode.FailedToFindTarget;

            // The expected dates come from SemanticTargetValue only, not from the source value. A
            // value that yields no candidate dates gives FailedToInferDate.
            var possibleSourceDates = DateTimeHelper.GetDistinctPossibleDateTimes(result.SemanticTargetValue);
            if (!possibleSourceDates.Any())
                return FieldValidationResultCode.FailedToInferDate;

            var possibleTargetDates = DateTimeHelper.GetDistinctPossibleDateTimes(result.TargetValue.Value);
            if (!possibleTargetDates.Any())
                return FieldValidationResultCode.FailedToInferDate;

            // Any shared candidate date counts as a match, so a string with several possible
            // readings passes when any one of them agrees.
            if (!possibleSourceDates.Intersect(possibleTargetDates).Any())
                return FieldValidationResultCode.ValueMismatch;

            return FieldValidationResultCode.Valid;
        }

        /// <summary>
        /// The delay grows linearly: retry 1 waits 50 ms and retry 2 waits 100 ms. There is no
        /// delay after a failed re-run, which the base loop treats as the end.
        /// </summary>
        protected override async Task<SemanticResultCode> RetryAsync(IExecutionContext context, IRetryContext retryContext, CancellationToken token)
        {
            var semanticResult = await ExecuteAsyncInternal(context, token);
            if (semanticResult.IsSuccesfull())
                await Task.Delay(retryContext.RetryCount * RetryExecutionDelayMs, token);
            return semanticResult;
        }

        /// <summary>
        /// The insert position is one past the last 'y' in the format and is applied to the value.
        /// Example: for "dd/MM/yyyy HH:mm" the last 'y' is at index 9, so the token goes in at
        /// position 10. With no 'y', or with the year at the very end, the value is returned
        /// unchanged.
        /// </summary>
        private static string InsertRightButtonIntoDateTimeValue(string format, string value)
        {
            var index = format.LastIndexOf('y') + 1;
            return index != 0 && index < format.Length ? value.Insert(index, "[k(right)]") : value;
        }

    }
}
