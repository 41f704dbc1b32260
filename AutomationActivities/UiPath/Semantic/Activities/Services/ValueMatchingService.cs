/*
 * Matches a value against a request's options through the semantic service's valueMatching
 * endpoint, with two cache layers in front. Blank options are first removed from the request. The
 * cleaned request is then looked up in memory, then in the persistence store, which refills
 * memory, and is sent to the server only on a miss. Non-empty server results are written to both
 * layers; empty results come back as null and are not cached.
 */
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models.Caching;

namespace UiPath.Semantic.Activities.Services;

internal class ValueMatchingService : IValueMatchingService
{
    /// <summary>
    /// Shape of the server's JSON reply; only Result is read.
    /// </summary>
    private record ValueMatchingResponse
    {
        public string Result { get; set; }
        public string Error { get; set; }
        public double ResponseTime { get; set; }
    }

    private readonly IPersistenceService _persistenceService;
    private readonly IHttpClient _httpClient;
    private readonly ITaggedLogger _logger;
    /// <summary>
    /// Keyed by the cleaned request, so every lookup and store uses the output of CleanRequest.
    /// </summary>
    private readonly ConcurrentCache<ValueMatchingRequest, string> _cache = new(new RemoveOldItemsPolicy<ValueMatchingRequest>(512));

    public ValueMatchingService(IHttpClientFactory clientFactory, IPersistenceService persistenceService, ITaggedLoggerFactory loggerFactory)
    {
        _httpClient = clientFactory.Get(HttpClientOptions.Semantic);
        _persistenceService = persistenceService;
        _logger = loggerFactory.Create<ValueMatchingService>();
    }

    public async Task<string> GetAsync(ValueMatchingRequest request, CancellationToken token)
    {
        _logger.Verbose?.Write($"GetAsync ::: value is {request.Value}");
            
        request = CleanRequest(request);
        var result = await GetCachedAsync(request);
        if (result is not null)
        {
            _logger.Verbose?.Write($"GetAsync ::: CACHED response is {result}");
            return result;
        }

        var httpRequest = HttpRequest.CreatePostJson(request.ToJson(), "valueMatching");
        var response = await _httpClient.SendAsync(httpRequest, token);
        // Throws on an unsuccessful service response, before anything is parsed or cached.
        response.EnsureSuccessServiceResponse();
        var modelResponse = JsonConvert.DeserializeObject<ValueMatchingResponse>(await response.Content.ReadAsStringAsync());
        var semanticResult = modelResponse?.Result;
        _logger.Verbose?.Write($"GetAsync ::: SERVER response is {semanticResult}");

        // An empty result is not cached, so the next call asks the server again.
        if (string.IsNullOrEmpty(semanticResult))
        {
            return null;
        }

        await AddToCacheAsync(request, semanticResult);
        return semanticResult;
    }

    private async Task<string> GetCachedAsync(ValueMatchingRequest request)
    {
        if (_cache.TryGetValue(request, out var cachedResult))
        {
            return cachedResult;
        }

        // A persisted value is promoted into memory; null here means a miss in both layers.
        var result = await _persistenceService.GetValueMatchingAsync(request);
        if (result is not null)
        {
            _cache.AddOrUpdate(request, result);
        }

        return result;
    }

    private async Task AddToCacheAsync(ValueMatchingRequest request, string result)
    {
        _logger.Verbose?.Write($"AddToCacheAsync ::: value: {request.Value}");
        _cache.AddOrUpdate(request, result);
        await _persistenceService.SaveValueMatchingAsync(request, result);
    }

    private static ValueMatchingRequest CleanRequest(ValueMatchingRequest request)
    {
        // Example: options ["a", " ", "b"] give a clone with ["a", "b"]; null options, or options
        // with no blanks, return the same request instance.
        return request.Options?.Any(string.IsNullOrWhiteSpace) is true
            ? request.Clone(request.Options.Where(opt => !string.IsNullOrWhiteSpace(opt)).ToArray())
            : request;
    }
}
