/*
 * Ends a transition with GoTo to another state or Exit with a result, then returns to the strategy
 * builder.
 */
using UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Builders;

internal interface ITransitionDefinitionBuilder
{
    IStrategyDefinitionBuilder GoTo(string state);

    IStrategyDefinitionBuilder Exit(ExitExecutionResult result);
}
