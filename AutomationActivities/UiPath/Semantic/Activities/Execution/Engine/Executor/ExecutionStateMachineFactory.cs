/*
 * Creates state machines: the caller's callback fills a fresh ExecutorDefinitionBuilder, and the
 * resulting definition, together with a logger tagged with the state machine's name, is passed to
 * a new ExecutionStateMachine.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Executor.Builders;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor;

internal class ExecutionStateMachineFactory : IExecutionStateMachineFactory
{
    private readonly ITaggedLogger _logger;

    public ExecutionStateMachineFactory(ITaggedLoggerFactory factory)
    {
        // The state machine null-checks the logger at every use, so a logger that was not created
        // does not stop execution.
        factory.TryCreate(nameof(ExecutionStateMachine), out _logger);
    }

    public IExecutionStateMachine CreateExecutor(Action<IExecutorDefinitionBuilder> builder)
    {
        var definitionBuilder = new ExecutorDefinitionBuilder();

        builder(definitionBuilder);

        return new ExecutionStateMachine(definitionBuilder.ExecutionDefinition, _logger);
    }
}
