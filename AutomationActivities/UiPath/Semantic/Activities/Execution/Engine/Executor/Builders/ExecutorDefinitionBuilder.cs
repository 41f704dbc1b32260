/*
 * Collects named states into one ExecutionDefinition: each State call registers a new empty state
 * at once and returns a builder that appends strategies to that state.
 */
using UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Builders;

internal class ExecutorDefinitionBuilder : IExecutorDefinitionBuilder
{
    public IStateDefinitionBuilder State(string name)
    {
        var stateDefinition = new StateDefinition(name);

        ExecutionDefinition.AddState(stateDefinition);

        return new StateDefinitionBuilder(this, stateDefinition);
    }

    public ExecutionDefinition ExecutionDefinition { get; } = new();
}
