/*
 * Holds the inputs for a screen data extraction: a base64 screenshot, a prompt and its id, the
 * page title and URL, and an optional service URL, on top of the base activity data.
 */
using Newtonsoft.Json;
using UiPath.Activities.Api.Base;
using UiPath.Semantic.Activities.Contracts;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ActivityActions;

namespace UiPath.Semantic.Activities.Models;

internal class ExtractScreenDataRequest : ActivityData, IExtractScreenDataRequest
{
    /// <summary>
    /// The DOM element array is left out when this request is serialized with Newtonsoft.Json.
    /// </summary>
    [JsonIgnore]
    public DOMElement[]? DOMElements { get; init; }
    public string? ImageBase64 { get; init; }
    public string Prompt { get; init; }
    public string PromptId { get; init; }
    public string? PageTitle { get; init; }
    public string? PageUrl { get; init; }
    public string? CustomServiceUrl { get; init; }
}
