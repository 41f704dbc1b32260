using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Highlights the semantic groups of a screen while picking, through the async driver.
/// </summary>
internal class SemanticGroupHighlightService : ISemanticGroupHighlightService
{
    private readonly IDriverAsyncService _driverAsyncService;

    public SemanticGroupHighlightService(IDriverAsyncService driverAsyncService)
    {
        _driverAsyncService = driverAsyncService;
    }
}
