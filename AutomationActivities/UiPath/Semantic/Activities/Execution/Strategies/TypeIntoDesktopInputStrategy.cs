/*
 * Types the source value into a non-browser field with all type options, then clears focus inside
 * ExecuteWithRefreshAsync; browser contexts report IncompatibleStrategy. It returns Success
 * whenever typing and clearing focus finish without throwing. The value is typed as given, with no
 * date or other formatting.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Execution.Strategies
{
    [ExecutionStrategy("TypeIntoDesktopInputStrategy.V1")]
    internal class TypeIntoDesktopInputStrategy : BaseStrategy
    {
        private readonly IExecutionActionService _executionActionService;
        private readonly IExecutionUtilsService _executionUtilsService;

        public TypeIntoDesktopInputStrategy(
            IExecutionActionService executionActionService,
            IExecutionUtilsService executionUtilsService,
            IExecutionInteractionService executionInteractionService,
            IDOMExtractLiveValueService liveValueService)
            : base(executionActionService, executionInteractionService, liveValueService)
        {
            _executionActionService = executionActionService;
            _executionUtilsService = executionUtilsService;
        }

        protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
        {
            if (context.IsBrowser)
            {
                return SemanticResultCode.IncompatibleStrategy;
            }

            var valueToType = context.Matching.SourceElement.Value;
            // Unlike the browser strategies, there is no check for a disabled target before
            // typing.
            await _executionActionService.TypeAsync(context, valueToType, TypeOptions.All, token);

            // Focus is cleared only after typing completes, through the same refresh wrapper
            // TypeIntoDatepickerStrategy uses after its typing.
            await _executionUtilsService.ExecuteWithRefreshAsync(context, () => _executionActionService.TryClearFocusAsync(context, token));

            return SemanticResultCode.Success;
        }
    }
}
