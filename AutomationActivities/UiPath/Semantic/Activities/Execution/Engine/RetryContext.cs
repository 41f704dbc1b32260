/*
 * Field state paired with a retry counter that starts at 0 and can be incremented.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;

namespace UiPath.Semantic.Activities.Execution.Engine;

internal class RetryContext : IRetryContext
{
    /// <summary>
    /// Initialized with null!, so creators must supply a value through an object initializer.
    /// </summary>
    public FieldExecutionResult FieldState { get; init; } = null!;

    public int RetryCount { get; set; } = 0;
}
