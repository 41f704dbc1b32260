/*
 * Second level of the fluent builder. Execute attaches a strategy and moves on to declaring its
 * transitions. GoTo and Exit end the state and return to the executor builder.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Builders;

internal interface IStateDefinitionBuilder
{
    IStrategyDefinitionBuilder Execute(IStrategy strategy);

    IStrategyDefinitionBuilder Execute<T>() where T : IStrategy;

    IExecutorDefinitionBuilder GoTo(string state);

    IExecutorDefinitionBuilder Exit(ExitExecutionResult result);
}
