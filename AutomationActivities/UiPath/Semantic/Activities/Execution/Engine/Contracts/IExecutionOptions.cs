using System.Collections.Generic;

namespace UiPath.Semantic.Activities.Execution.Engine.Contracts;

/// <summary>
/// Options passed to each state machine run; Trace is settable so the engine can publish the states
/// it visited.
/// </summary>
internal interface IExecutionOptions
{
    /// <summary>
    /// trace of states taken while executing the executor, in the order they were added.
    /// can be used to attach a log over the underlying execution.
    /// </summary>
    IReadOnlyList<string> Trace { get; set; }
}
