/*
 * Sets a date on an SAP Fiori datepicker in a browser. It parses the source value as a DateTime
 * and passes the components to a script run by the JS runner service, which does the actual
 * setting. Non-browser or cancelled runs, and contexts without SAP framework info of the Fiori
 * variant, report IncompatibleStrategy. An unparsable source value or a false script result
 * reports Fail.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Frameworks.SAP.Models;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Execution.Strategies
{
    [ExecutionStrategy("SAPFioriTypeIntoDatepickerStrategy.V1")]
    internal class SAPFioriTypeIntoDatepickerStrategy : BaseTypeIntoDatepickerStrategy
    {
        private readonly ISemaJsRunnerService _semaJsRunnerService;

        public SAPFioriTypeIntoDatepickerStrategy(
            IExecutionActionService executionActionService, 
            ISemaJsRunnerService semaJsRunnerService,
            IExecutionInteractionService executionInteractionService,
            IDOMExtractLiveValueService liveValueService)
            : base(executionActionService, executionInteractionService, liveValueService)
        {
            _semaJsRunnerService = semaJsRunnerService;
        }

        protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
        {
            if (!context.IsBrowser || token.IsCancellationRequested)
            {
                return SemanticResultCode.IncompatibleStrategy;
            }

            // A missing SAP framework info and a non-Fiori variant are treated alike, so other SAP
            // variants are never handled here.
            if (!context.TryGetFrameworkInfo<SAPFrameworkInfo>(out var info) || info.SapVariant != SAPVariant.Fiori)
            {
                return SemanticResultCode.IncompatibleStrategy;
            }

            // A value that does not parse as a date and time stops the run with Fail before any
            // script is called.
            if (!context.Matching.SourceElement.TryGetValueAsDatetime(null, out var value))
            {
                return SemanticResultCode.Fail;
            }

            // Each DateTime component is copied field by field, so the script receives plain
            // numbers and no DateTime Kind or time zone.
            bool executed = await _semaJsRunnerService.ExecuteSAPFioriDatepicker(
                context.TargetNode,
                new JsDateTime
                {
                    Year = value.Year,
                    Month = value.Month,
                    Day = value.Day,
                    Hour = value.Hour,
                    Minute = value.Minute,
                    Second = value.Second,
                    Millisecond = value.Millisecond
                });

            return executed ? SemanticResultCode.Success : SemanticResultCode.Fail;
        }
    }
}
