/*
 * Declares asynchronous schema execution that returns a full SchemaExecutionResult rather than a
 * result code.
 */
using UiPath.Semantic.Activities.Execution;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IExecuteSchemaWithDriverService
{
    public Task<SchemaExecutionResult> ExecuteAsync(
        ExecuteSchemaRequest request,
        CancellationToken token);
}
