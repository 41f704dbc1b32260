/*
 * Sets a standalone radio button from a true or false value inferred from the source field,
 * clicking it only when it should end up selected. A target without a raw UI node reports Fail. So
 * does a target that belongs to a group, or a source whose value cannot be read as checkable.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Execution.Strategies
{
    [ExecutionStrategy("PlainRadioButtonStrategy.V1")]
    internal class PlainRadioButtonStrategy : BaseStrategy
    {
        private readonly IExecutionActionService _executionActionService;

        public PlainRadioButtonStrategy(
            IExecutionActionService executionActionService,
            IExecutionInteractionService executionInteractionService,
            IDOMExtractLiveValueService liveValueService)
            : base(executionActionService, executionInteractionService, liveValueService)
        {
            _executionActionService = executionActionService;
        }

        protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
        {
            if (!context.Matching.TargetElement.TryGetRawUiNodeElement(out var rawUiNodeElement))
            {
                return SemanticResultCode.Fail;
            }

            // Grouped radio buttons are rejected here; a RadioButtonGroupInfo group is what
            // RadioButtonGroupStrategy accepts.
            if (rawUiNodeElement.GroupInfo != null)
            {
                return SemanticResultCode.Fail;
            }

            if (!ExecutionHelper.TryInferCheckableSourceValue(context.Matching, out var expectedValue))
            {
                return SemanticResultCode.Fail;
            }

            // Only a true value needs a click. Clicking a radio button selects it and cannot clear
            // it, so for false nothing is clicked and Success is returned without reading the
            // current state.
            if (expectedValue)
            {
                return (await _executionActionService.ClickAsync(rawUiNodeElement.Node, context.InputMethod, token))
                    ? SemanticResultCode.Success : SemanticResultCode.Fail;
            }
            else
            {
                return SemanticResultCode.Success;
            }
        }
    }
}
