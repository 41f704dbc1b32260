/*
 * Asks the semantic HTTP service which label elements relate to which other elements, and turns
 * the answer into one DOMRelation per target. The elements are serialized as parallel arrays in
 * the same index order, and the response's index pairs and scores are resolved back against that
 * same array. Any failure is reported to telemetry and yields an empty result instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services;

internal class DOMRelationsService : IDOMRelationsService
{
    /// <summary>
    /// Passed to the client's SendAsync as the timeout for the relations request.
    /// </summary>
    public const int Timeout = 3000;

    private readonly IHttpClient _httpClient;
    private readonly ISemanticTelemetryService _telemetryService;

    public DOMRelationsService(IHttpClientFactory clientFactory, ISemanticTelemetryService telemetryService)
    {
        _httpClient = clientFactory.Get(HttpClientOptions.Semantic);
        _telemetryService = telemetryService;
    }

    public Task<IEnumerable<DOMRelation>> GetRelationsAsync(
        IEnumerable<DOMRawUiNodeElement> elements,
        CancellationToken token)
    {
        // Task.Run also receives the token, so a token that is already cancelled before the work
        // starts cancels the returned task rather than producing an empty result.
        return Task.Run(
            async () =>
            {
                try
                {
                    // The same array builds the request and resolves the indices, so a response
                    // index i refers to arrayElements[i].
                    var arrayElements = elements.AsArray();
                    var request = GetHttpRequest(arrayElements);

                    var response = await _httpClient.SendAsync(request, Timeout, token);
                    // A non-success status throws here and lands in the catch, giving an empty
                    // result.
                    response.EnsureSuccessStatusCode();
                    var jsonResult = await response.Content.ReadAsStringAsync();

                    // Cancellation after the response arrives returns an empty result without
                    // parsing.
                    if (token.IsCancellationRequested)
                    {
                        return Enumerable.Empty<DOMRelation>();
                    }
                    
                    var result = JsonConvert.DeserializeObject<Response>(jsonResult);
                    if (result is null)
                    {
                        return Enumerable.Empty<DOMRelation>();
                    }

                    var relationsResult = new Dictionary<int, DOMRelation>();

                    // Each relation is an [anchor index, target index] pair, and Scores[i] belongs
                    // to Relations[i]. Only label anchors are kept, grouped by target. For
                    // example, pairs [2,5] and [3,5] with scores 0.9 and 0.4, both with label
                    // anchors, give one relation for element 5 holding two anchors.
                    for (var i = 0; i < result.Relations.Length; i++)
                    {
                        var relation = result.Relations[i];
                        var anchor = arrayElements[relation[0]];
                        if (anchor.ElementType != UIElementType.Label)
                        {
                            continue;
                        }

                        var targetKey = relation[1];
                        if (relationsResult.TryGetValue(targetKey, out var domRelation) == false)
                        {
                            domRelation = new DOMRelation { Target = arrayElements[targetKey] };
                            relationsResult[targetKey] = domRelation;
                        }

                        domRelation.AddAnchor(anchor, result.Scores[i]);
                    }

                    return relationsResult.Values;
                }
                catch (Exception e)
                {
                    await _telemetryService.SendExceptionAsync(e);
                    return Enumerable.Empty<DOMRelation>();
                }
            },
            token);
    }

    private static HttpRequestMessage GetHttpRequest(IReadOnlyCollection<DOMRawUiNodeElement> elements)
    {
        var body = new
            {
                data = new
                {
                    boxes = elements.Select(GetElementBoundingBox).ToArray(),
                    types = elements.Select(GetElementTypeAsString).ToArray(),
                    descriptions = elements.Select(GetElementDescription).ToArray(),
                    ids = elements.Select(e => e.Id).ToArray(),
                    parentIds = elements.Select(e => e.ParentId).ToArray()
                }
            }
            .ToJson();
        return HttpRequest.CreatePostJson(body, "domRelations");
    }

    private static int[] GetElementBoundingBox(DOMRawUiNodeElement element)
    {
        // Boxes are sent as [left, top, right, bottom].
        return [element.Area.Left, element.Area.Top, element.Area.Right, element.Area.Bottom];
    }

    private static string GetElementTypeAsString(DOMRawUiNodeElement element)
    {
        // Buttons are reported to the service as input, so the type strings are lowercase enum
        // names with button folded into input.
        var type = element.ElementType == UIElementType.Button ? UIElementType.Input : element.ElementType;
        return type.ToString().ToLowerInvariant();
    }

    private static string GetElementDescription(DOMRawUiNodeElement element)
    {
        // Labels describe themselves by their text; other elements fall back to a non-blank text
        // anchor, or else an empty string.
        if (element.ElementType == UIElementType.Label)
        {
            return element.Text;
        }

        if (string.IsNullOrWhiteSpace(element.Anchor?.TextAnchor) == false)
        {
            return element.Anchor.TextAnchor;
        }

        return string.Empty;
    }

    private class Response
    {
        [JsonProperty("relations")]
        public int[][] Relations { get; set; }
        [JsonProperty("scores")]
        public float[] Scores { get; set; }
    }
}
