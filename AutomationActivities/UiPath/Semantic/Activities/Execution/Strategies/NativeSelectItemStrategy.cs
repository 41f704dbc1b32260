/*
 * Selects an item in a native select element. The driver provides the element's item list, and the
 * text matching service picks the item that best matches the request built from the context. That
 * item is then selected through the activity action service. When the driver reports no items, the
 * source text is selected as-is. Focus is cleared after the select attempt, and the failure path
 * decides the result code: Fail, IncompatibleStrategy or ServiceUnavailable.
 */
using System.Diagnostics;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Extensions;
namespace UiPath.Semantic.Activities.Execution.Strategies
{
    [ExecutionStrategy("NativeSelectItemStrategy.V1")]
    internal class NativeSelectItemStrategy : BaseStrategy
    {
        private readonly IDriverService _driverService;
        private readonly IActivityActionService _activityActionService;
        private readonly ITextItemMatchingService _textMatchingService;
        private readonly IExecutionActionService _executionActionService;

        public NativeSelectItemStrategy(
            IDriverService driverService,
            IActivityActionService activityActionService,
            ITextItemMatchingService textMatchingService,
            IExecutionActionService executionActionService,
            IExecutionInteractionService executionInteractionService,
            IDOMExtractLiveValueService liveValueService) : base(executionActionService, executionInteractionService, liveValueService)
        {
            _driverService = driverService;
            _activityActionService = activityActionService;
            _textMatchingService = textMatchingService;
            _executionActionService = executionActionService;
        }

        protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
        {
            var sourceText = context.Matching.SourceElement.Value;
            var initialTargetText = context.Matching.TargetElement.Value;

            // With both source and target empty there is nothing to select, so the run counts as a
            // success.
            if (string.IsNullOrEmpty(sourceText) && string.IsNullOrEmpty(initialTargetText))
            {
                return SemanticResultCode.Success;
            }

            // The driver calls below need the raw UI node behind the target element.
            if (!context.Matching.TargetElement.TryGetRawUiNodeElement(out var rawUiNodeElement))
            {
                return SemanticResultCode.Fail;
            }

            var selectItemInfo = await _driverService.GetNativeSelectItemInfoAsync(rawUiNodeElement.Node);
            // A null info object is treated the same as selection not being possible.
            if (selectItemInfo?.IsSelectionPossible != true)
            {
                return SemanticResultCode.IncompatibleStrategy;
            }

            token.ThrowIfCancellationRequested();

            // When the element reports no items, the source text is selected verbatim.
            var itemToSelectText = sourceText;
            var elementItems = selectItemInfo.Items?.ToArray();
            if (elementItems != null && elementItems.Length > 0)
            {
                var (resultCode, semanticMatch) = await TryGetSemanticMatchAsync(context, token, elementItems);
                // A matching-service failure is returned as is, without attempting a selection.
                if (resultCode != SemanticResultCode.Success)
                {
                    return resultCode;
                }

                itemToSelectText = semanticMatch;
            }

            token.ThrowIfCancellationRequested();

            var result = await TrySelectItem(context, itemToSelectText, token);
            // Focus is cleared whether or not the selection succeeded.
            await _executionActionService.TryClearFocusAsync(context, token);

            return result ? SemanticResultCode.Success : SemanticResultCode.Fail;
        }

        /// <summary>
        /// Only HttpServiceException is mapped to ServiceUnavailable with a null match. Any other
        /// exception propagates to the caller.
        /// </summary>
        private async Task<(SemanticResultCode, string)> TryGetSemanticMatchAsync(IExecutionContext context, CancellationToken token, string[] items)
        {
            try
            {
                var semanticMatch = await _textMatchingService.GetSemanticMatchAsync(context.CreateValueMatchingRequest(items), token);
                return (SemanticResultCode.Success, semanticMatch);
            }
            catch (HttpServiceException)
            {
                return (SemanticResultCode.ServiceUnavailable, null);
            }
        }

        private async Task<bool> TrySelectItem(IExecutionContext context, string item, CancellationToken token)
        {
            try
            {
                // Selects on context.TargetNode, not on the raw node used for the item lookup.
                var selectItemData = ActivityActionHelpers.GetSelectItemData(context.TargetNode, item);
                await _activityActionService.SelectItemAsync(selectItemData, token);
                return true;
            }
            catch (Exception ex)
            {
                // Every exception from building or running the select action is traced and turned
                // into false, which ExecuteAsyncInternal reports as Fail.
                ex.Trace(TraceEventType.Error);
                return false;
            }
        }
    }
}
