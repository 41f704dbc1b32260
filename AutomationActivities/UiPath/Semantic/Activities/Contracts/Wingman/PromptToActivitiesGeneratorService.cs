using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Contracts.Wingman;

/// <summary>
/// Client of the act-on-screen service: sends the prompt with the page (its DOM, image, URL and
/// title) and the steps already taken, and reads the next step's actions from the answer. The
/// service's address comes from the access provider, or is given by the caller.
/// </summary>
internal class PromptToActivitiesGeneratorService : IPromptToActivitiesGeneratorService
{
    private readonly IAccessProviderService _accessProviderService;
    private readonly IHttpClient _httpClient;
    private readonly ITaggedLogger _logger;

    public PromptToActivitiesGeneratorService(IAccessProviderService accessProviderService, IHttpClientFactory httpClientFactory, ITaggedLoggerFactory loggerFactory)
    {
        _accessProviderService = accessProviderService;
        _httpClient = httpClientFactory.Get(HttpClientOptions.Semantic);
        _logger = loggerFactory.Create<PromptToActivitiesGeneratorService>();
    }

    /// <summary>
    /// The act-on-screen address is fetched again on every call, before the request is sent.
    /// </summary>
    public async Task<PromptToActivitiesResult> GenerateAsync(PromptToActivitiesRequest request, CancellationToken token) =>
        await GenerateWithCustomServiceAsync(request, await _accessProviderService.GetActOnScreenUrlAsync(), token);

    public async Task<PromptToActivitiesResult> GenerateWithCustomServiceAsync(PromptToActivitiesRequest request, string serviceUrl, CancellationToken token)
    {
        // PreviousSteps must not be null because it is enumerated here. A missing PromptId sends a
        // JSON null for prompt_id, and a missing Dom sends a JSON null for dom.
        var body = new JObject
        {
            ["consumer"] = request.Consumer,
            ["prompt"] = request.Prompt,
            ["url"] = request.Url,
            ["title"] = request.PageTitle,
            ["image"] = request.Image,
            ["model_name"] = request.ModelName,
            ["prompt_id"] = request.PromptId?.ToString(),
            ["dom"] = request.Dom == null ? null : JArray.FromObject(request.Dom),
            ["previous_steps"] = new JArray(request.PreviousSteps.Select(s => s.ToJObject())),
            ["input_variables"] = new JArray(request.InputVariables),
            ["output_variables"] = new JArray(request.OutputVariables)
        };

        // The response is disposed when the method returns, so its content must be read before
        // then.
        using var response = await _httpClient.SendAsync(HttpRequest.CreatePostJson(body.ToString(Formatting.None), serviceUrl), token);
        // The body is read before the status is checked, so the service's error text can become
        // the error message.
        var content = await response.Content.ReadAsStringAsync();

        if (!response.IsSuccessStatusCode)
        {
            _logger.Debug?.Write($"GenerateAsync ::: {(int)response.StatusCode} {content}");
            // If the body is empty or whitespace, the reason phrase is used as the message
            // instead.
            return new PromptToActivitiesResult { ErrorMessage = string.IsNullOrWhiteSpace(content) ? response.ReasonPhrase : content };
        }

        // A success body that is not a JSON object makes Parse throw to the caller.
        var answer = JObject.Parse(content);
        // A 2xx answer with a string "error" still gives an error result. An "error" that is JSON
        // null does not.
        if (answer.Value<string>("error") is { } error)
        {
            return new PromptToActivitiesResult { ErrorMessage = error };
        }

        // A missing is_final counts as false. Missing or non-array "actions" gives no actions, and
        // array entries that are not objects are dropped. Each action gets a fresh id.
        return new PromptToActivitiesResult
        {
            StepDescription = answer.Value<string>("step_description"),
            IsFinal = answer.Value<bool?>("is_final") ?? false,
            StepActions = (answer["actions"] as JArray ?? new JArray())
                .OfType<JObject>()
                .Select(a => new PromptToActivitiesResult.StepAction(new PromptToActivitiesResult.RawAction(Guid.NewGuid(), a)))
                .ToArray()
        };
    }
}
