/*
 * Holds the outcome of running a field. State starts as not executed, and the trace, path and
 * strategy-result lists are created once behind getter-only properties, so callers append to them
 * rather than replace them.
 */
using System;
using System.Collections.Generic;

using UiPath.Semantic.Activities.Execution.Engine.Models;
#nullable enable
namespace UiPath.Semantic.Activities.Execution.Engine.Contracts
{
    internal class ExecutionResult
    {
        public FieldExecutionResult State { get; set; } = FieldExecutionResult.NotExecuted();

        public List<string> Trace { get; } = new List<string>();

        public List<string> Path { get; } = new List<string>();

        public List<StrategyExecutionResult> StrategyExecutionResults { get; } = new List<StrategyExecutionResult>();

        public TimeSpan Duration { get; set; }

        public bool IsSuccessful { get; set; }

        public string? TargetIdentifier { get; set; }
    }
}
