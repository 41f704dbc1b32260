/*
 * Wraps one transition condition, which may be an ITransition instance, a transition type, or an
 * async or sync callback, in a TransitionDefinition of the matching kind. The definition is added
 * to the parent strategy only when GoTo or Exit is called. Both return the strategy builder, so
 * further transitions can be chained after it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Builders
{
    internal class TransitionDefinitionBuilder : ITransitionDefinitionBuilder
    {
        private readonly StrategyDefinitionBuilder _strategyBuilder;
        private readonly TransitionDefinition _transitionDefinition;

        /// <summary>
        /// Shared by the public constructors, each of which then creates the definition kind that
        /// fits its argument.
        /// </summary>
        private TransitionDefinitionBuilder(StrategyDefinitionBuilder strategyBuilder)
        {
            _strategyBuilder = strategyBuilder;
        }

        public TransitionDefinitionBuilder(StrategyDefinitionBuilder strategyBuilder, ITransition transition) : this(strategyBuilder)
        {
            _transitionDefinition = new TransitionInstanceDefinition(transition);
        }

        public TransitionDefinitionBuilder(StrategyDefinitionBuilder strategyBuilder, Type transitionType) : this(strategyBuilder)
        {
            _transitionDefinition = new TransitionTypeDefinition(transitionType);
        }

        public TransitionDefinitionBuilder(StrategyDefinitionBuilder strategyBuilder, Func<IExecutionContext, CancellationToken, Task<bool>> callback) : this(strategyBuilder)
        {
            _transitionDefinition = new TransitionCallbackDefinition(callback);
        }

        public TransitionDefinitionBuilder(StrategyDefinitionBuilder strategyBuilder, Func<IExecutionContext, bool> callback) : this(strategyBuilder)
        {
            // A synchronous condition is wrapped into the async callback shape; the token is
            // ignored and the task completes at once.
            _transitionDefinition = new TransitionCallbackDefinition((ctx, _) => Task.FromResult(callback(ctx)));
        }

        public IStrategyDefinitionBuilder GoTo(string state)
        {
            // The destination is set before the definition is added to the strategy's transitions.
            _transitionDefinition.DestinationState = state;
            _strategyBuilder.StrategyDefinition.AddTransition(_transitionDefinition);
            return _strategyBuilder;
        }

        public IStrategyDefinitionBuilder Exit(ExitExecutionResult result)
        {
            // Success maps to the engine's internal success state name, and any other result maps
            // to the failed state name; the transition is then added through GoTo.
            var state = result == ExitExecutionResult.Success ? "Internal.ExecutionEngine.SuccessState" : "Internal.ExecutionEngine.FailedState";
            return GoTo(state);
        }
    }
}
