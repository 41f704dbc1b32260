/*
 * Entry point of the fluent executor builder: State starts a named state.
 */
namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Builders;

internal interface IExecutorDefinitionBuilder
{
    IStateDefinitionBuilder State(string name);
}
