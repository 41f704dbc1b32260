using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal partial record TopLayerExtractionRequest
{
    /// <summary>
    /// Layers of any size, dialogs and popups alike.
    /// </summary>
    public TopLayerExtractionRequest(IUiNodeX rootNode, string sessionId, bool enableMainPopupExtraction = true)
        : this(rootNode, sessionId, enableMainPopupExtraction, false, false)
    {
    }
}
