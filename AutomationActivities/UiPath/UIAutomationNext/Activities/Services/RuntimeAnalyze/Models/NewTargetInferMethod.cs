using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

/// <summary>
/// Variables that contain which problem was detected in the analysis section.
/// </summary>
internal enum NewTargetInferMethod
{
    /// <summary>
    /// Lists every way a new target can be inferred, including user indication and text checks.
    /// </summary>
    TimeoutIssue,
    InvalidNode,
    AncestrySearch,
    AncestryFuzzySearch,
    AncestryFuzzyTextSearch,
    Responsive,
    Semantic,
    ReIndicateTarget,
    StrictCloseMatch,
    FuzzySearch,
    ComputerVision,
    MultipleNodesMatch,
    UserIndicate,
    CheckText,
    None,
    /// <summary>
    /// The original target, found again by its selector; the recovery takes it before any other.
    /// </summary>
    Original,
    SelectorMatch = Original,
    /// <summary>
    /// The original target, found again only by its fuzzy selector.
    /// </summary>
    Fuzzy,
}
