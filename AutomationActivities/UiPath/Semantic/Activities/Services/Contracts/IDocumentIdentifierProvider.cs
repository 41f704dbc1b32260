/*
 * Declares asynchronous, cancellable retrieval of document identifier strings for a
 * DocumentIdentifiersRequest.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDocumentIdentifierProvider
{
    Task<string[]> GetDocumentIdentifiersAsync(DocumentIdentifiersRequest request, CancellationToken token);
}
