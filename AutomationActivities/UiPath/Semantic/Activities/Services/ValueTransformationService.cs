/*
 * Resolves value transformations, each a value plus a command, into responses. It reads a static
 * cache first and posts only the uncached, distinct value-command pairs to the "transformations"
 * endpoint in one request. GetTransformationsAsync builds the keys, and
 * GetTransformationsInternalAsync pairs the returned responses back with those keys by position.
 * Only error-free responses are cached. Telemetry is sent without awaiting, and only when a fetch
 * happened. Inputs with a blank command are answered locally with their value unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Models.Caching;

namespace UiPath.Semantic.Activities.Services;

internal class ValueTransformationService : IValueTransformationService
{
    private readonly IHttpClient _httpClient;
    private readonly ISemanticTelemetryService _telemetryService;

    public ValueTransformationService(IHttpClientFactory clientFactory, ISemanticTelemetryService telemetryService)
    {
        _httpClient = clientFactory.Get(HttpClientOptions.Semantic);
        _telemetryService = telemetryService;
    }

    /// <summary>
    /// Each input gets an entry when its command is blank or its key has a cached or returned
    /// response; a key the server leaves unanswered gets no entry.
    /// </summary>
    public async Task<IReadOnlyDictionary<ValueTransformation, ValueTransformationResponse>> GetTransformationsAsync(ValueTransformation[] transformations, CancellationToken token)
    {
        var result = new Dictionary<ValueTransformation, ValueTransformationResponse>();
        // A set of records compared by normalized value and command, so inputs sharing both are
        // fetched once.
        var keysToFetch = new HashSet<TransformationKey>();

        var transformationsWithCommand = transformations
                                         .Where(t => !string.IsNullOrWhiteSpace(t.Command))
                                         .ToArray();

        foreach (var transformation in transformationsWithCommand)
        {
            var key = TransformationKey.FromTransformation(transformation);

            if (s_cache.TryGetValue(key, out var cachedResult))
            {
                result[transformation] = cachedResult;
                continue;
            }

            keysToFetch.Add(key);
        }

        // When every commanded input hits the cache, no request is made and no telemetry is sent.
        if (keysToFetch.Any())
        {
            var keyToResponseModel = await GetTransformationsInternalAsync(keysToFetch, token);

            var telemetryEntries = new List<TransformationTelemetryEntry>();
            foreach (var t in transformationsWithCommand)
            {
                // Filled from the cache in the first loop, so it is only logged, with no error.
                if (result.ContainsKey(t))
                {
                    telemetryEntries.Add(new()
                    {
                        Command = t.Command,
                        Key = t.Key,
                        Value = t.Value,
                    });
                    continue;
                }

                var key = TransformationKey.FromTransformation(t);
                if (!keyToResponseModel.TryGetValue(key, out var responseModel))
                {
                    // No response was paired with this key, for example when the server returned
                    // fewer items than were sent; the input is left out.
                    continue;
                }

                result[t] = responseModel;

                telemetryEntries.Add(new()
                {
                    Command = t.Command,
                    Key = t.Key,
                    Value = t.Value,
                    Error = responseModel.Error
                });

                if (string.IsNullOrEmpty(responseModel.Error))
                {
                    // The reason we don't cache errors is because they may be transient, e.g. if we get a TimeoutException based request that fails in the backend.
                    // We don't want to permanently cache errors, because, they will become useless if that error was transient.
                    s_cache.AddOrUpdate(key, responseModel);
                }
            }

            if (telemetryEntries.Any())
            {
                // Not awaited, so telemetry does not delay the results.
                _telemetryService.SendTransformationsAsync(telemetryEntries).DoNotAwait();
            }
        }

        // Add default results for values without transformations (where Command is null or whitespace)
        foreach (var transformation in transformations.Where(t => string.IsNullOrWhiteSpace(t.Command)))
        {
            // For example, a value "abc" with a blank command yields "abc" as both SourceValue and
            // Result.
            result[transformation] = new ValueTransformationResponse
            {
                SourceValue = transformation.Value,
                Command = transformation.Command,
                Result = transformation.Value,
            };
        }

        return result;
    }

    private async Task<IReadOnlyDictionary<TransformationKey, ValueTransformationResponse>> GetTransformationsInternalAsync(IReadOnlyCollection<TransformationKey> transformations, CancellationToken token)
    {
        var transformationResponse = await GetValueTransformations(transformations, token);
        // Matches responses to keys by position, so it relies on the server answering in request
        // order and on the set enumerating in the same order as when the request was built; Zip
        // stops at the shorter sequence.
        var tuples = transformationResponse.Zip(transformations, (response, transformation) => (transformation, response));

        return tuples.ToDictionary(item => item.transformation, item => item.response);
    }

    private async Task<ValueTransformationResponse[]> GetValueTransformations(IEnumerable<TransformationKey> transformations, CancellationToken token)
    {
        // Serializes to an object whose Transformations array holds Value and Command for each
        // key; the input's Key is not sent, so inputs differing only in Key share one request and
        // one cache entry.
        var transformationWithValues = new { Transformations = transformations.Select(t => new { t.Value, t.Command }).ToArray() };

        var response = await _httpClient.PostAsJsonAsync(transformationWithValues, "transformations", token);
        // Returns the Responses array in the order received, which is the order the pairing by
        // position depends on.
        return JsonConvert.DeserializeObject<ValueTransformationResponses>(await response.Content.ReadAsStringAsync())!.Responses;
    }

    /// <summary>
    /// Static, so every instance shares cached responses across calls; the removal policy is built
    /// with 1024.
    /// </summary>
    private static readonly ConcurrentCache<TransformationKey, ValueTransformationResponse> s_cache = new(new RemoveOldItemsPolicy<TransformationKey>(1024));

    internal class ValueTransformationResponses
    {
        public ValueTransformationResponse[] Responses { get; set; }
    }

    private record TransformationKey
    {
        private readonly string _value;
        private readonly string _command;

        private TransformationKey(string value, string command)
        {
            // Null becomes empty, so a null value and an empty value produce equal keys and share
            // a cache entry.
            _value = value ?? string.Empty;
            _command = command ?? string.Empty;
        }

        public string Value => _value;

        public string Command => _command;

        public static TransformationKey FromTransformation(ValueTransformation transformation) => new(transformation.Value, transformation.Command);
    }
}
