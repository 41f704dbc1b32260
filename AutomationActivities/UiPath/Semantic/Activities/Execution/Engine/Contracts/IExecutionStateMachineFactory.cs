using UiPath.Semantic.Activities.Execution.Engine.Executor.Builders;

namespace UiPath.Semantic.Activities.Execution.Engine.Contracts;

/// <summary>
/// The builder delegate declares states, the strategies they run and the transitions between them
/// before the executor is created.
/// </summary>
internal interface IExecutionStateMachineFactory
{
    /// <summary>
    /// build an execution state machine using the builder
    /// </summary>
    /// <param name="builder"></param>
    /// <returns></returns>
    IExecutionStateMachine CreateExecutor(System.Action<IExecutorDefinitionBuilder> builder);
}
