/*
 * Asks a remote schema-matching service to pair elements of a source schema with elements of a
 * target schema. Get turns the request into compact JSON, posts it to the "schemaMatching"
 * endpoint and maps the scored key pairs in the reply back onto the request's own elements.
 * Elements travel as string keys from GetUniqueKeys, so ToPayload and ToSchemaMatching each
 * rebuild the same key maps from the same request, and both must yield identical keys for the
 * reply to resolve. If sending fails, the payload is stored through the persistence service before
 * the error is rethrown.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using System.Net.Http;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services;

internal class DefaultServerSchemaMatchingClient : IServerSchemaMatchingClient
{
    private readonly IHttpClient _httpClient;
    private readonly IPersistenceService _persistenceService;

    public DefaultServerSchemaMatchingClient(
        IHttpClientFactory clientFactory,
        IPersistenceService persistenceService)
    {
        _httpClient = clientFactory.Get(HttpClientOptions.Semantic);
        _persistenceService = persistenceService;
    }

    public async Task<SchemaMatching> Get(ServerSchemaMatchingRequest request, CancellationToken token)
    {
        var payload = ToPayload(request);
        HttpResponseMessage? response;
        try
        {
            // The hook runs after the request is built and before it is sent, so anything a
            // subclass adds goes out with this call.
            var httpRequest = HttpRequest.CreatePostJson(payload, "schemaMatching");
            AddHttpRequestVersion(httpRequest);
            response = await _httpClient.SendAsync(httpRequest, token);
            response.EnsureSuccessServiceResponse();
        }
        catch // service is unavailable or did not answer
        {
            await _persistenceService.SaveFailedSchemaMatchingServiceAsync(payload);
            throw;
        }

        var serverPredictionJson = await response.Content.ReadAsStringAsync(token);
        var serverPrediction = JsonConvert.DeserializeObject<SchemaMatchingPrediction>(serverPredictionJson);

        var schemaMatching = ToSchemaMatching(request, serverPrediction);
        return schemaMatching;
    }

    /// <summary>
    /// This is an empty hook by default, so the base client sends the request unchanged.
    /// </summary>
    protected virtual void AddHttpRequestVersion(HttpRequestMessage httpRequest)
    {
    }

    protected virtual string ToPayload(ServerSchemaMatchingRequest request)
    {
        var sourceElementMappings = request.Source.GetElements().GetUniqueKeys();
        var destinationElementMappings = request.Target.GetElements().GetUniqueKeys();

        var userMappings = GetUserMappings(request, sourceElementMappings, destinationElementMappings);
        // Property names become JSON names, for example
        // {"sourceElements":[{"textValue":"a"}],"targetElements":[...],"userMappings":[{"sourceKey":"a","destinationKey":"b"}]},
        // and Formatting.None writes it on one line.
        return new
        {
            sourceElements = sourceElementMappings.Keys.Select(k => new { textValue = k }).ToArray(),
            targetElements = destinationElementMappings.Keys.Select(k => new { textValue = k }).ToArray(),
            userMappings
        }.ToJson(
            formatting: Newtonsoft.Json.Formatting.None);
    }

    protected static object GetUserMappings(
        ServerSchemaMatchingRequest request,
        IDictionary<string, ISchemaElement> sourceElementMappings,
        IDictionary<string, ISchemaElement> destinationElementMappings)
    {
        // Each user mapping takes the first element whose identifier equals the mapping's name,
        // ignoring case. Its key is then found by reference equality in the key map, so a name
        // with no element sends a null key.
        var userMappings = request.UserMappings.Select(m =>
        {
            var sourceElement = request.Source.GetElements()
                .FirstOrDefault(e => StringComparer.InvariantCultureIgnoreCase.Equals(e.GetIdentifier(), m.Source));
            var destinationElement = request.Target.GetElements()
                .FirstOrDefault(e => StringComparer.InvariantCultureIgnoreCase.Equals(e.GetIdentifier(), m.NewTarget));

            var sourceKey = sourceElementMappings.FirstOrDefault(kv => kv.Value == sourceElement).Key;
            var destinationKey = destinationElementMappings.FirstOrDefault(kv => kv.Value == destinationElement).Key;
            return new { sourceKey, destinationKey };
        }).ToArray();

        return userMappings;
    }

    private static SchemaMatching ToSchemaMatching(ServerSchemaMatchingRequest request, SchemaMatchingPrediction serverPrediction)
    {
        var sourceElementMappings = request.Source.GetElements().GetUniqueKeys();
        var destinationElementMappings = request.Target.GetElements().GetUniqueKeys();

        var schemaMatching = new SchemaMatching
        {
            Mappings = serverPrediction.RawPredictions?.Select(o =>
            {
                var sourceKey = (string) o[0];
                var destinationKey = (string) o[1];

                return new SchemaMatchingElement
                {
                    Score = (double) o[2],
                    SourceElement = sourceElementMappings[sourceKey],
                    TargetElement = destinationElementMappings[destinationKey]
                };
            }).ToArray() ?? Array.Empty<SchemaMatchingElement>(),
            SourceSchema = request.Source,
            TargetSchema = request.Target
        };

        return schemaMatching;
    }
}
