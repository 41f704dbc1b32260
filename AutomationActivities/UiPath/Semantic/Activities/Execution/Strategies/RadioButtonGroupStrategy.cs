/*
 * Selects one option of a radio button group. It asks the text matching service which option label
 * best matches the source value, then clicks the element with that label. The chosen label is
 * stored as SemanticTargetValue on the context. The retry hooks compare the field's read-back
 * value with the semantic target value and rerun the whole match-and-click, waiting 50 ms more for
 * each retry number, up to MaxRetryCount retries. An HTTP failure of the matching service becomes
 * ServiceUnavailable instead of an exception.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Exceptions;

namespace UiPath.Semantic.Activities.Execution.Strategies
{
    [ExecutionStrategy("RadioButtonGroupStrategy.V1")]
    internal class RadioButtonGroupStrategy : BaseStrategy
    {
        /// <summary>
        /// A RetryCount of 2 gives a 100 ms wait after a successful rerun.
        /// </summary>
        private const int RetryExecutionDelayMs = 50;

        private readonly IExecutionActionService _executionActionService;
        private readonly ITextItemMatchingService _textMatchingService;

        public RadioButtonGroupStrategy(
            IExecutionActionService executionActionService,
            ITextItemMatchingService textMatchingService,
            IExecutionInteractionService executionInteractionService,
            IDOMExtractLiveValueService liveValueService)
            : base(executionActionService, executionInteractionService, liveValueService)
        {
            _executionActionService = executionActionService;
            _textMatchingService = textMatchingService;
        }

        protected override int MaxRetryCount => 2;

        protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
        {
            var (radioElement, executionCode) = await GetMatchingRadioElementAsync(context, token);
            if (!executionCode.IsSuccesfull())
            {
                return executionCode;
            }

            // The click's own result is not checked; whether the right option ended up selected is
            // judged only by the ShouldRetryAsync comparison.
            await _executionActionService.ClickAsync(radioElement.Element.Node, context.InputMethod, token);

            return SemanticResultCode.Success;
        }

        /// <summary>
        /// An unreadable value never triggers a retry; a readable one triggers a retry only when it
        /// is not equivalent to the semantic target value.
        /// </summary>
        protected override Task<bool> ShouldRetryAsync(IExecutionContext context, FieldExecutionResult result, CancellationToken token)
        {
            if (!result.TargetValue.IsValid)
            {
                return Task.FromResult(false);
            }

            return Task.FromResult(!result.TargetValue.Value.IsEquivalent(result.SemanticTargetValue));
        }

        protected override async Task<SemanticResultCode> RetryAsync(IExecutionContext context, IRetryContext retryContext, CancellationToken token)
        {
            var result = await ExecuteAsyncInternal(context, token);
            if (result.IsSuccesfull())
            {
                await Task.Delay(retryContext.RetryCount * RetryExecutionDelayMs, token);
            }

            return result;
        }

        /// <summary>
        /// Returns the group element to click together with Success, or null with the code that
        /// explains why no element was chosen. Every check on the element and source value runs
        /// before the matching service is called.
        /// </summary>
        private async Task<(IGroupElementInfo radioElement, SemanticResultCode code)> GetMatchingRadioElementAsync(IExecutionContext context, CancellationToken token)
        {
            if (!context.Matching.TargetElement.TryGetRawUiNodeElement(out var rawElement))
            {
                return (null, SemanticResultCode.Fail);
            }

            if (rawElement.GroupInfo is not RadioButtonGroupInfo radioGroup)
            {
                return (null, SemanticResultCode.Fail);
            }

            // A null, empty or whitespace-only source value has nothing to match, so it fails
            // without a service request.
            if (string.IsNullOrWhiteSpace(context.Matching.SourceElement.Value?.Trim()))
            {
                return (null, SemanticResultCode.Fail);
            }

            // The labels keep the group's element order, and the service chooses among exactly
            // these strings.
            var radioElementsText = radioGroup.Elements.Select(i => i.Label).ToArray();
            if (!radioElementsText.Any())
            {
                return (null, SemanticResultCode.NoItemsFound);
            }

            var (hasSemanticMatch, semanticMatch) = await GetSemanticMatchHttpSafeAsync(context, radioElementsText, token);

            if (!hasSemanticMatch)
            {
                // Any match stored by an earlier run is cleared, so no stale target value stays on
                // the context after a service failure.
                context.SemanticTargetValue = null;
                return (null, SemanticResultCode.ServiceUnavailable);
            }

            context.SemanticTargetValue = semanticMatch;

            // Labels are compared with exact, case-sensitive string equality, and with duplicate
            // labels the first element wins. A service answer that differs from every label, even
            // by case or spacing, gives NoItemsMatched.
            var targetRadioElement = radioGroup.Elements.FirstOrDefault(i => i.Label == semanticMatch);
            if (targetRadioElement is null)
            {
                return (null, SemanticResultCode.NoItemsMatched);
            }

            return (targetRadioElement, SemanticResultCode.Success);
        }

        /// <summary>
        /// Only HttpServiceException is caught; any other failure, including cancellation,
        /// propagates to the caller.
        /// </summary>
        private async Task<(bool hasSemanticMatch, string match)> GetSemanticMatchHttpSafeAsync(IExecutionContext context, string[] items, CancellationToken token)
        {
            try
            {
                var semanticMatch = await _textMatchingService.GetSemanticMatchAsync(context.CreateValueMatchingRequest(items), token);
                return (true, semanticMatch);
            }
            catch (HttpServiceException)
            {
                return (false, null);
            }
        }
    }
}
