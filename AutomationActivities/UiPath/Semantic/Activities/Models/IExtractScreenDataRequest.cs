/*
 * Request data for screen extraction: DOM elements, a base64 screenshot, prompt text and prompt
 * id, page title and URL, and a custom service URL.
 */
using UiPath.Semantic.Activities.Contracts;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.Semantic.Activities.Models;

internal interface IExtractScreenDataRequest : IActivityData
{
    DOMElement[] DOMElements { get; }
    string ImageBase64 { get; }
    string Prompt { get; }
    string PromptId { get; }
    string PageTitle { get; }
    string PageUrl { get; }
    string CustomServiceUrl { get; }
}
