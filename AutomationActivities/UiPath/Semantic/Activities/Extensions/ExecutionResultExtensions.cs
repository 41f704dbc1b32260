/*
 * Tells whether an execution result reports its target field as disabled, by reading
 * State.TargetValue.FieldState.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class ExecutionResultExtensions
    {
        public static bool IsFieldDisabled(this ExecutionResult result) => result.State.TargetValue.FieldState == FieldState.Disabled;
    }
}
