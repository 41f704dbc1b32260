/*
 * Overall result code for running a schema plus per-field results; FieldResults defaults to an
 * empty array, not null.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;

namespace UiPath.Semantic.Activities.Execution;

internal class SchemaExecutionResult
{
    public SchemaExecutionResultCode ResultCode { get; init; }

    public ExecutionResult[] FieldResults { get; init; } = System.Array.Empty<ExecutionResult>();
}
