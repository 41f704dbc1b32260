using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ITopLayerExtractorService
{
    /// <summary>
    /// Both methods return arrays, so one request can yield several layers or popups; neither takes
    /// a token.
    /// </summary>
    Task<TopLayerExtractionResult[]> ExtractTopLayers(TopLayerExtractionRequest request);
    Task<PopupExtractionResult[]> ExtractPopupsOverNodeAsync(PopupExtractionRequest request);
}
