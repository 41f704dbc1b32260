/*
 * Types a date into a generic datepicker field. It chooses between plain typing, typing with only
 * a click before, and driving the calendar popup, based on what the target's date-time info says
 * about the field. Values come from the base GetValueToType, which yields both the formatted text
 * and the parsed DateTime: the text is typed, and the DateTime drives the calendar and the check
 * that follows it. After a calendar attempt the input's value is read back by script and parsed
 * with the field's format, and a mismatch falls back to typing. Focus is cleared at the end inside
 * ExecuteWithRefreshAsync.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.UIAutomationNext.Enums;
using System;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services;

namespace UiPath.Semantic.Activities.Execution.Strategies
{
    [ExecutionStrategy("TypeIntoDatepickerStrategy.V1")]
    internal class TypeIntoDatepickerStrategy : BaseTypeIntoDatepickerStrategy
    {
        private readonly IDriverService _driverService;
        private readonly IExecutionActionService _executionActionService;
        private readonly IExecutionUtilsService _executionUtilsService;
        private readonly IExecutionDatepickerService _datepickerExecutionActionService;
        private readonly ISemaJsRunnerService _jsRunner;

        public TypeIntoDatepickerStrategy(
            IDriverService driverService,
            IExecutionActionService executionActionService,
            IExecutionUtilsService executionUtilsService,
            IExecutionDatepickerService datepickerExecutionActionService,
            ISemaJsRunnerService jsRunner,
            IExecutionInteractionService executionInteractionService,
            IDOMExtractLiveValueService liveValueService)
            : base(executionActionService, executionInteractionService, liveValueService)
         {
            _driverService = driverService;
            _executionActionService = executionActionService;
            _executionUtilsService = executionUtilsService;
            _datepickerExecutionActionService = datepickerExecutionActionService;
            _jsRunner = jsRunner;
        }

        protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
        {
            var (dateTimeValueToType, sourceValueAsDateTime) = GetValueToType(context);
            // The click offset starts at 10 by 10 pixels from the top-left corner, scaled by the
            // node's DPI. When the node's size is known, Y moves to half its height, so a field 30
            // px tall is clicked 15 px down, near the left edge and centred vertically.
            var offset = _driverService.ScaleByDPI(context.TargetNode, 10f, 10f);
            var nodeSize = _driverService.GetSize(context.TargetNode);

            if (nodeSize is not null)
            {
                offset.Y = nodeSize.Value.Height / 2;
            }

            // Without date-time info, or when no formatted value could be produced, the raw source
            // value is typed with all type options.
            if (!context.Matching.TargetElement.TryGetDateTimeInfo(out var dateTimeInfo) || dateTimeValueToType.IsNullOrEmpty())
            {
                await _executionActionService.TypeAsync(context, context.Matching.SourceElement.Value, TypeOptions.All, NPosition.TopLeft, offset.X, offset.Y, token);
            }
            else if (dateTimeInfo.Type.IsStandardDateTimeType())
            {
                // Standard date-time types get the formatted text typed with only ClickBefore, not
                // the full option set used elsewhere.
                await _executionActionService.TypeAsync(context, dateTimeValueToType, TypeOptions.ClickBefore, NPosition.TopLeft, offset.X, offset.Y, token);
            }
            else if (CanExecuteUsingCalendar(dateTimeInfo.Type))
            {
                // The datepicker service's own outcome is not checked; success is judged by
                // reading back the input below.
                await _datepickerExecutionActionService.TryExecuteAsync(context, sourceValueAsDateTime, token);
                token.ThrowIfCancellationRequested();
                // If the read-back value is missing, unparsable or different, the formatted text
                // is typed as a fallback.
                if (!await CheckDateTimeValueEqualityAsync(context, dateTimeInfo.FormatInfo, sourceValueAsDateTime, token))
                {
                    await _executionActionService.TypeAsync(context, dateTimeValueToType, TypeOptions.All, NPosition.TopLeft, offset.X, offset.Y, token);
                }
            }
            else
            {
                // Reached for types the calendar path does not take, which by default is only
                // DateRange.
                await _executionActionService.TypeAsync(context, dateTimeValueToType, TypeOptions.All, NPosition.TopLeft, offset.X, offset.Y, token);
            }

            token.ThrowIfCancellationRequested();
            await _executionUtilsService.ExecuteWithRefreshAsync(context, () => _executionActionService.TryClearFocusAsync(context, token));

            return SemanticResultCode.Success;
        }

        /// <summary>
        /// Derived strategies may override this to send more types to plain typing; the default
        /// excludes only DateRange.
        /// </summary>
        protected virtual bool CanExecuteUsingCalendar(DateTimeType type)
        {
            return type != DateTimeType.DateRange;
        }

        /// <summary>
        /// Reads the input's current text through the JS runner and parses it with the field's
        /// format info. It returns false when parsing fails, otherwise whether the result equals
        /// the source DateTime.
        /// </summary>
        private async Task<bool> CheckDateTimeValueEqualityAsync(IExecutionContext context, SemaDateTimeFormatInfo formatInfo, DateTime sourceValueAsDateTime, CancellationToken token)
        {
            var inputDatepickerValue = await _jsRunner.GetInputDatepickerValue(context.TargetNode);
            token.ThrowIfCancellationRequested();

            if (!DateTimeHelper.TryGetDateTimeFromDateString(inputDatepickerValue, formatInfo, out var dateFromCalendar))
            {
                return false;
            }

            // DateTime.Equals compares ticks, so a source that carries a time of day the field's
            // format does not show will differ and trigger the typing fallback.
            return sourceValueAsDateTime.Equals(dateFromCalendar);
        }
    }
}
