/*
 * Declares asynchronous, cancellable extraction of FieldValueDetails for a
 * DomExtractLiveValueRequest.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Execution.Engine.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMExtractLiveValueService
{
    Task<FieldValueDetails> ExtractAsync(DomExtractLiveValueRequest request, CancellationToken token);
}
