/*
 * Declares asynchronous, cancellable schema execution that returns only a
 * SchemaExecutionResultCode.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IExecuteSchemaService
{
    Task<SchemaExecutionResultCode> ExecuteAsync(ExecuteSchemaRequest request, CancellationToken token);
}
