/*
 * Terminal state that ends a run with IsSuccessful true; the check used to detect it tests the
 * type, not the name.
 */
namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

internal sealed class SuccessStateDefinition : StateDefinition
{
    public const string StateName = "Internal.ExecutionEngine.SuccessState";

    public SuccessStateDefinition(): base(StateName)
    {
    }

    public static bool IsState(StateDefinition nextStateStateDefinition) => nextStateStateDefinition is SuccessStateDefinition;
}
