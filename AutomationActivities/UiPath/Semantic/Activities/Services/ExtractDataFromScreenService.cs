/*
 * Sends a screen-extraction request and returns the raw response body. The request's DOM elements,
 * base64 image, prompt, page title and URL are serialized to JSON. The JSON is posted with
 * prompt-id and client-identification headers. The endpoint is the request's own URL if it has
 * one, or otherwise the one supplied by the access provider.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

internal class ExtractDataFromScreenService : IExtractDataFromScreenService
{
    private readonly IHttpClient _httpClient;
    private readonly IAccessProviderService _accessProviderService;
    private readonly ITaggedLogger _logger;

    public ExtractDataFromScreenService(
        IHttpClientFactory clientFactory,
        IAccessProviderService accessProviderService,
        ITaggedLoggerFactory loggerFactory)
    {
        // The HTTP client is obtained once with default options and reused for every extraction
        // call.
        _httpClient = clientFactory.Get(HttpClientOptions.Default);
        _accessProviderService = accessProviderService;
        _logger = loggerFactory.Create<ExtractDataFromScreenService>();
    }

    public async Task<string> ExtractScreenAsync(IExtractScreenDataRequest data, CancellationToken token)
    {
        // Property names of this anonymous object become the JSON keys, so ImageBase64 is sent
        // under the key Image.
        var payload = new
        {
            data.DOMElements,
            Image = data.ImageBase64,
            data.Prompt,
            data.PageTitle,
            PageUrl = data.PageUrl,
        }.ToJson(Formatting.None, true, false);

        // A custom URL takes precedence, and the access provider is only asked when
        // CustomServiceUrl is null.
        string url = data.CustomServiceUrl ?? await _accessProviderService.GetScreenExtractUrlAsync();

        _logger.Debug?.Write($"ExtractScreenAsync ::: Prompt={data.Prompt}, Url={data.PageUrl}, Endpoint={url}");

        var headers = new Dictionary<string, string>
        {
            { "X-UIPATH-WINGMAN-PROMPT-ID", data.PromptId },
            { "X-UIPATH-ClientVersion", UIAutomationSettings.Version },
            { "X-UIPATH-ClientName", "UIA" }
        };

        var response = await _httpClient.PostJsonAsync(payload, url, headers, token);

        // The body is returned as text without being parsed.
        return await response.Content.ReadAsStringAsync();
    }
}
