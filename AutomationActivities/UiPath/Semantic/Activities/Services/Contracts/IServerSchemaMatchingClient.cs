using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IServerSchemaMatchingClient
{
    /// <summary>
    /// Get returns a Task and takes a token, even without the Async suffix.
    /// </summary>
    Task<SchemaMatching> Get(ServerSchemaMatchingRequest request, CancellationToken token);
}
