/*
 * Declares asynchronous listing of projects and of extractors for a DUModel, each returned as
 * read-only string key-value pairs.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDocumentUnderstandingDiscoveryService
{
    Task<IReadOnlyCollection<KeyValuePair<string, string>>> GetProjectsAsync(DUModel model,
        CancellationToken token);

    Task<IReadOnlyCollection<KeyValuePair<string, string>>> GetExtractorsAsync(DUModel model,
        CancellationToken token);
}
