/*
 * Builds one strategy inside a state definition. Each On overload starts a transition builder
 * bound to this strategy, and that builder adds its transition to StrategyDefinition once a
 * destination is chosen. EndStrategy hands back the owning state builder, so calls chain from
 * state to strategy to its transitions and back to the state.
 */
using System.Threading.Tasks;

using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Builders
{
    internal class StrategyDefinitionBuilder : IStrategyDefinitionBuilder
    {
        private readonly StateDefinitionBuilder _stateDefinitionBuilder;

        public StrategyDefinitionBuilder(StateDefinitionBuilder stateDefinitionBuilder, StrategyDefinition strategyDefinition)
        {
            StrategyDefinition = strategyDefinition;
            _stateDefinitionBuilder = stateDefinitionBuilder;
        }

        public StrategyDefinition StrategyDefinition { get; }

        public ITransitionDefinitionBuilder On(System.Func<IExecutionContext, bool> transition)
        {
            return new TransitionDefinitionBuilder(this, transition);
        }
        public ITransitionDefinitionBuilder On(System.Func<IExecutionContext, System.Threading.CancellationToken, Task<bool>> transition)
        {
            return new TransitionDefinitionBuilder(this, transition);
        }

        public ITransitionDefinitionBuilder On<T>() where T : ITransition
        {
            return new TransitionDefinitionBuilder(this, typeof(T));
        }
        public ITransitionDefinitionBuilder On(ITransition transition)
        {
            return new TransitionDefinitionBuilder(this, transition);
        }

        public IStateDefinitionBuilder EndStrategy(ExitExecutionResult? result = null)
        {
            // Given a result, a transition whose condition always returns true is added and routed
            // through Exit to the success or failed state. Given null, no transition is added.
            if (result != null)
            {
                var builder = new TransitionDefinitionBuilder(this, TrueTransition);
                builder.Exit(result.Value);
            }
            return _stateDefinitionBuilder;
        }

        /// <summary>
        /// Always completes with true; EndStrategy uses it as the condition for its exit
        /// transition.
        /// </summary>
        private static Task<bool> TrueTransition(IExecutionContext context, System.Threading.CancellationToken token) => Task.FromResult(true);
    }
}
