/*
 * Finds which candidate best matches a text: first by a local comparison, then by a remote QA DOM
 * service. Candidates are stringified into a DOM whose numeric ids map back to them. QueryAsync
 * posts that DOM with the text, and GetMatchingCandidateAsync maps the returned id back to a
 * candidate. String matches found remotely are remembered by text and are used only when a later
 * remote query yields nothing.
 */
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models.Caching;
using System.Net.Http;

namespace UiPath.Semantic.Activities.Services;

internal class SemanticService : ISemanticService
{
    private readonly IAccessProviderService _accessProviderService;
    private readonly IHttpClient _httpClient;
    private readonly ITaggedLogger _logger;
    private readonly IStringifyService _stringifyService;
    /// <summary>
    /// Maps a text to the last remote match found for it; old items are removed by
    /// RemoveOldItemsPolicy built with 30, and removed values are not disposed.
    /// </summary>
    private readonly ConcurrentCache<string, string> _cache = new(new RemoveOldItemsPolicy<string>(30)) { IsDisposeOnRemoveEnabled = false };

    public SemanticService(IAccessProviderService accessProviderService, IHttpClientFactory httpClientFactory, ITaggedLoggerFactory loggerFactory, IStringifyService stringifyService)
    {
        _accessProviderService = accessProviderService;
        _httpClient = httpClientFactory.Get(HttpClientOptions.Semantic);
        _logger = loggerFactory.Create<SemanticService>();
        _stringifyService = stringifyService;
    }

    public Task<string> GetMatchingLabelAsync(SemanticServiceRequest request, CancellationToken token)
    {
        // The Lazy defers stringifying the candidates until the local match fails, so a direct hit
        // sends no request and builds no list.
        return GetMatchingStringCandidateAsync(request, new Lazy<DOMStringifyResponse<string>>(() => _stringifyService.GenerateQueryableList(request.Candidates, request.Type)), token);
    }

    public Task<string> GetMatchingDialogButtonAsync(SemanticServiceRequest request, CancellationToken token)
    {
        return GetMatchingStringCandidateAsync(request, new Lazy<DOMStringifyResponse<string>>(() => _stringifyService.GenerateQueryableDialog(request.Candidates)), token);
    }

    /// <summary>
    /// Unlike the string overloads, bad arguments throw here, and an empty candidate set gives
    /// null. There is no local match or cache step, and the DOM is built from both elements and
    /// candidates.
    /// </summary>
    public async Task<ISemanticElement> GetMatchingElementAsync(IReadOnlyCollection<ISemanticElement> elements, IReadOnlyCollection<ISemanticElement> candidates, string toMatch, CancellationToken token)
    {
        if (candidates is null)
            throw new ArgumentNullException(nameof(candidates));

        if (elements is null)
            throw new ArgumentNullException(nameof(elements));

        if (string.IsNullOrWhiteSpace(toMatch))
            throw new ArgumentException(nameof(toMatch));

        if (candidates.Count == 0)
        {
            _logger.Debug?.Write($"GetMatchingLabelAsync ::: no candidates -> NULL");
            return null;
        }

        return await GetMatchingCandidateAsync(_stringifyService.GenerateQueryableDom(elements, candidates), toMatch, null, token);
    }

    /// <summary>
    /// Order: empty candidates or blank text give null. A local match from GetMatchingItem is
    /// returned without a request. Otherwise the remote result is returned and, when not null,
    /// cached.
    /// </summary>
    private async Task<string> GetMatchingStringCandidateAsync(SemanticServiceRequest request, Lazy<DOMStringifyResponse<string>> queryableDomResult, CancellationToken token)
    {
        if (!request.Candidates.Any())
        {
            _logger.Debug?.Write($"GetMatchingLabelAsync ::: no candidates -> NULL");
            return null;
        }

        if (request.ToMatch.IsNullOrWhiteSpace())
        {
            _logger.Debug?.Write($"GetMatchingLabelAsync ::: no text to match -> NULL");
            return null;
        }

        var candidates = request.Candidates;
        var result = candidates.GetMatchingItem(request.ToMatch);
        if (result != null)
        {
            _logger.Debug?.Write($"GetMatchingLabelAsync ::: OK with non-semantic match '{result}'");
            return result;
        }

        result = await GetMatchingCandidateAsync(queryableDomResult.Value, request.ToMatch, request.Headers, token);
        if (result != null)
        {
            _cache.AddOrUpdate(request.ToMatch, result);
            return result;
        }

        // Reached when the remote query gives null (no URL, cancellation, unparsable or unmapped
        // id). A cached answer counts only if it is still a current candidate, e.g. cached "OK" is
        // skipped when candidates are now "Yes" and "No".
        if (_cache.TryGetValue(request.ToMatch, out var cached) && candidates.Contains(cached))
        {
            _logger?.Debug?.Write($"GetMatchingLabelAsync ::: Found semantic match in cache {request.ToMatch} -> {cached}");
            return cached;
        }

        return null;
    }

    /// <summary>
    /// The service answers with an index into the stringified DOM, and the mapping turns it back
    /// into a candidate; a cancelled token yields null even if an id arrived.
    /// </summary>
    private async Task<T> GetMatchingCandidateAsync<T>(DOMStringifyResponse<T> queryableDomResult, string toMatch, IReadOnlyDictionary<string, string> headers, CancellationToken token) where T : class
    {
        var (dom, mapping) = (queryableDomResult.Dom, queryableDomResult.CandidatesMapping);
        var elementId = await QueryAsync(dom, toMatch, headers, token);
        if (token.IsCancellationRequested)
        {
            // we do not need to log here the execution is cancelled
            return null;
        }

        if (elementId.HasValue && mapping.TryGetValue(elementId.Value, out var element))
        {
            return element;
        }

        // An id missing from the mapping is logged with the known keys and treated as no match.
        if (elementId.HasValue)
        {
            _logger.Error?.Write($"GetMatchingLabelAsync ::: QA DOM service returned an unmapped index={elementId}. Candidate keys={mapping.Keys}");
        }

        return null;
    }

    /// <summary>
    /// With no QA DOM URL, returns null without sending anything.
    /// </summary>
    private async Task<int?> QueryAsync(string dom, string toMatch, IReadOnlyDictionary<string, string> headers, CancellationToken token)
    {
        var url = await _accessProviderService.GetQADOMUrlAsync();
        if (string.IsNullOrEmpty(url))
        {
            _logger.Debug?.Write($"QueryQaDOM ::: Failed to get URL");
            return default(int?);
        }

        _logger.Debug?.Write($"QueryQaDOM ::: Prepare payload for {toMatch}");
        var payload = new
        {
            html = dom,
            text = toMatch,
            case_insensitive = true
        }.ToJson(Formatting.None, false, true);
        _logger.Verbose?.Write($"Semantic Payload: '{payload}'");

        _logger.Debug?.Write($"GetMatchingLabelAsync ::: send request");
        var httpRequest = HttpRequest.CreatePostJson(payload, url);
        TryAddHeaders(httpRequest, headers);

        // Counted before sending, so requests that later fail or are cancelled are included.
        EventCounters.Track(EventCounterKey.SemanticWordMatch);
        var response = await _httpClient.SendAsync(httpRequest, token);
        // If the token is cancelled by the time the response arrives, null is returned without
        // checking the response status.
        if (token.IsCancellationRequested)
        {
            _logger.Debug?.Write($"QueryQaDOM ::: Request was cancelled");
            return null;
        }

        response.EnsureSuccessServiceResponse();

        var text = await response.Content.ReadAsStringAsync();
        var mappedResponse = JsonConvert.DeserializeObject<QaDOMResponse>(text);
        var responseElementId = mappedResponse?.ElementId;
        // element_id arrives as a string; a missing or non-numeric value such as "abc" gives null.
        if (int.TryParse(responseElementId, out var id))
        {
            return id;
        }

        _logger.Debug?.Write($"QueryQaDOM ::: Failed to parse id={responseElementId} response -> NULL");
        return null;
    }

    /// <summary>
    /// A null dictionary adds nothing; string matches pass the request's headers, element matches
    /// pass none.
    /// </summary>
    private static void TryAddHeaders(HttpRequestMessage httpRequest, IReadOnlyDictionary<string, string> requestHeaders)
    {
        if (requestHeaders is not null)
            foreach (var header in requestHeaders)
                httpRequest.Headers.Add(header.Key, header.Value);
    }

    private class QaDOMResponse
    {
        [JsonProperty("element_id")]
        public string ElementId { get; init; }
        public QaDOMResponse() { }
    }
}
