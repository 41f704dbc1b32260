/*
 * Holds an optional list of strings named Trace, as execution options passed through the execution
 * contract.
 */
using System.Collections.Generic;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;

namespace UiPath.Semantic.Activities.Execution.Engine;

internal class ExecutionOptions : IExecutionOptions
{
    public IReadOnlyList<string>? Trace { get; set; }
}
