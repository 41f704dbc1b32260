using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal partial record TopLayerExtractionResult
{
    /// <summary>
    /// A layer that is the whole node, with no element of the page standing for it.
    /// </summary>
    public TopLayerExtractionResult(IUiNodeX node)
        : this(node, null, null, null)
    {
    }
}
