/*
 * Terminal state that ends a run with IsSuccessful false; the check used to detect it tests the
 * type, not the name.
 */
namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

internal sealed class FailedStateDefinition : StateDefinition
{
    public const string StateName = "Internal.ExecutionEngine.FailedState";

    public FailedStateDefinition(): base(StateName)
    {
    }

    public static bool IsState(StateDefinition nextStateStateDefinition)
        => nextStateStateDefinition is FailedStateDefinition;
}
