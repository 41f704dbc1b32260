/*
 * Bundles the shared enhancement request with the matched and failed selectors' last tags, as the
 * input passed to an enhancer strategy.
 */
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

/// <summary>
/// DTO for invoking enhancer strategies
/// </summary>
internal class EnhancementStrategyRequest
{
    public required EnhancementRequest Request { get; init; }

    public required SelectorTagModel MatchedSelectorLastTag { get; init; }

    public required SelectorTagModel FailedSelectorLastTag { get; init; }
}
