/*
 * Classifies the matched target element as a form element type and stores that type on the
 * execution context. Checkboxes and radio buttons map directly. Dropdowns and text-like elements
 * first go through a date-picker check, which reads the element's recorded date-time type and then
 * looks for a date format. On desktop the format comes from the element's text anchor. In a
 * browser it comes from recorded format info or from the input's value after the datepicker
 * service has run. A format found when none was recorded is written into the raw element's
 * DateTimeInfo.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Enums;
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
    [global::UiPath.Semantic.Activities.Execution.Engine.Contracts.ExecutionStrategy("DetectElementTypeStrategy.V1")]
    internal class DetectElementTypeStrategy : BaseStrategy
    {
        /// <summary>
        /// Used only to drive the calendar when a browser target's date format has to be inferred.
        /// </summary>
        private readonly IExecutionDatepickerService _datepickerExecutionActionService;
        private readonly ISemaJsRunnerService _jsRunner;

        protected override StrategyFeatures Features => StrategyFeatures.None;

        public DetectElementTypeStrategy(IExecutionActionService executionActionService,
                                        IExecutionDatepickerService datepickerExecutionActionService,
                                        ISemaJsRunnerService jsRunner,
                                        IExecutionInteractionService executionInteractionService,
                                        IDOMExtractLiveValueService liveValueService)
            : base(executionActionService, executionInteractionService, liveValueService)
        {
            _datepickerExecutionActionService = datepickerExecutionActionService;
            _jsRunner = jsRunner;
        }

        protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
        {
            var rawTargetElement = context.Matching.TargetElement.RawElement;
            // Without a raw element there is no element type to classify, so the step fails
            // instead of throwing.
            if (rawTargetElement is null)
                return SemanticResultCode.Fail;

            // Checkbox and radio button are final. Dropdown and text (a text field of any kind, or
            // text) may still turn out to be date pickers, and any other element type throws rather
            // than guessing.
            switch (rawTargetElement.ElementType)
            {
                case UIElementType.CheckBox:
                    context.SetFormElementType(FormElementType.Checkbox);
                    break;
                case UIElementType.RadioButton:
                    context.SetFormElementType(FormElementType.RadioButton);
                    break;
                case UIElementType.DropDown:
                    {
                        context.SetFormElementType(await GetDatepickerOrDefaultTypeAsync(context, FormElementType.Dropdown, token));
                        break;
                    }
                case UIElementType.PassiveText:
                case UIElementType.Text:
                case UIElementType.Input:
                case UIElementType.InputBoxPassword:
                case UIElementType.Password:
                case UIElementType.TextBox:
                case UIElementType.TextArea:
                case UIElementType.Edit:
                    {
                        context.SetFormElementType(await GetDatepickerOrDefaultTypeAsync(context, FormElementType.Input, token));
                        break;
                    }
                default:
                    // Element types not listed above throw an exception that carries the element
                    // type, rather than returning a result code.
                    throw new SemanticExecutionStrategyNotImplementedException { ElementType = rawTargetElement.ElementType };
            }

            return SemanticResultCode.Success;
        }

        /// <summary>
        /// Returns defaultType right away for elements recorded as a date Component, and Datepicker
        /// whenever a format is found. Otherwise it returns Datepicker only if the recorded type is
        /// not None. Example: a text field recorded as None with no format found stays Input, while
        /// the same field recorded as Date becomes Datepicker even with no format.
        /// </summary>
        private async Task<FormElementType> GetDatepickerOrDefaultTypeAsync(IExecutionContext context, FormElementType defaultType, CancellationToken token)
        {
            var dateTimeType = context.Matching.TargetElement.GetDateTimeType();
            if (dateTimeType == DateTimeType.Component)
                return defaultType;

            if (await TryGetDateTimeFormatAsync(context, token))
                return FormElementType.Datepicker;

            // Cancellation is raised here, after the possibly long format lookup, so a cancelled
            // run does not fall through to the default type.
            token.ThrowIfCancellationRequested();

            return dateTimeType == DateTimeType.None ? defaultType : FormElementType.Datepicker;
        }

        private async Task<bool> TryGetDateTimeFormatAsync(IExecutionContext context, CancellationToken token)
        {
            return context.IsBrowser
                ? await TryGetDateTimeFormatForBrowserAsync(context, token)
                : TryGetDateTimeFormatForDesktop(context);
        }

        private static bool TryGetDateTimeFormatForDesktop(IExecutionContext context)
        {
            // The format is parsed from the text of the element's text anchor when the raw element
            // is a UI node. With no node or no anchor, null is passed in.
            if (!DateTimeHelper.TryGetFormat((context.Matching.TargetElement.TryGetRawUiNodeElement(out var rawUiNode) ? rawUiNode.Anchor?.TextAnchor : null), false, out var formatInfoD))
                return false;

            // No recorded DateTimeInfo is passed, so a found format is written to the raw element
            // whenever that element is a RawUiNodeElement.
            return TrySaveDateTimeInfoIntoContext(context, null, formatInfoD);
        }

        private async Task<bool> TryGetDateTimeFormatForBrowserAsync(IExecutionContext context, CancellationToken token)
        {
            context.Matching.TargetElement.TryGetDateTimeInfo(out var dateTimeInfo);

            // Components and date ranges are not resolved through a format here. When no info
            // exists, the value 0 cast to DateTimeType is compared instead.
            if ((DateTimeType)(dateTimeInfo?.Type ?? 0) is DateTimeType.Component or DateTimeType.DateRange)
                return false;

            var formatInfo = dateTimeInfo?.FormatInfo;
            // Inference runs only when three conditions hold: no format was recorded, the target
            // requires a date format, and the source value parses as a strict date.
            if (ShouldTryInferTargetFormat(context, formatInfo))
            {
                // The datepicker service is run with a null value. Only if it succeeds is the
                // input's current value read back and parsed into a format.
                if (!await TrySelectLastDayInCalendarAsync(context, token))
                    return false;

                if (!DateTimeHelper.TryGetFormat(await _jsRunner.GetInputDatepickerValue(context.TargetNode), false, out formatInfo))
                    return false;
            }

            // When the format came from recorded DateTimeInfo, this returns true without changing
            // anything. An inferred format is stored on the element.
            return TrySaveDateTimeInfoIntoContext(context, dateTimeInfo, formatInfo);
        }

        private static bool ShouldTryInferTargetFormat(IExecutionContext context, SemaDateTimeFormatInfo targetFormatInfo)
        {
            // The value with its ordinal indicator removed is used when TryExcludeOrdinalIndicator
            // succeeds; otherwise the raw source value is parsed.
            var sourceValue = DateTimeHelper.TryExcludeOrdinalIndicator(context.Matching.SourceElement.Value, out var result) ? result : context.Matching.SourceElement.Value;

            return targetFormatInfo is null &&
                   context.Matching.TargetElement.IsDateFormatRequired() &&
                   DateTimeHelper.TryGetFormat(sourceValue, isTargetStrictDate: true, out _);
        }

        private async Task<bool> TrySelectLastDayInCalendarAsync(IExecutionContext context, CancellationToken token)
        {
            return await _datepickerExecutionActionService.TryExecuteAsync(context, null, token);
        }

        private static bool TrySaveDateTimeInfoIntoContext(IExecutionContext context, IDateTimeInfo dateTimeInfo, SemaDateTimeFormatInfo dateTimeFormatInfo)
        {
            if (dateTimeFormatInfo is null)
                return false;

            if (dateTimeInfo?.FormatInfo is not null) // only update missing info
                return true;

            // The format is attached as a Date-type DateTimeInfo with no component type. Raw
            // elements of any other kind cannot hold it, so false is returned for them.
            if (context.Matching.TargetElement.RawElement is RawUiNodeElement rawUiNode)
            {
                rawUiNode.DateTimeInfo = new DateTimeInfo(DateTimeType.Date, DateTimeComponentType.None, dateTimeFormatInfo);

                return true;
            }
            return false;
        }
    }
}
