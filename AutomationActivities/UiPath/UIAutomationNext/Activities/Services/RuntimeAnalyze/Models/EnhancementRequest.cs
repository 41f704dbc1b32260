using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

/// <summary>
/// Cross cutting input for enhancement process
/// </summary>
internal class EnhancementRequest
{
    /// <summary>
    /// Required members must be set in the object initializer; only the matched node is optional
    /// because a match may exist without a live node.
    /// </summary>
    public required ActivityRecoveredTargetEnhancerRequest Request { get; init; }

    public required SelectorPairType SelectorPair { get; init; }

    public required TargetDto Matched { get; init; }

    /// <summary>
    /// Matched node in live application, if any. For example, Clickable activity matches node first, then clicks it and updates target with descriptor from node.
    /// </summary>
    public IUiNodeX? MatchedTargetNode { get; init; }

    /// <summary>
    /// Collected data about failed target
    /// </summary>
    public required IReadOnlyDictionary<string, string?> FailedTargetVariables { get; init; }

    /// <summary>
    /// Lets callers unpack a request with positional syntax, so the out parameter order must stay
    /// in step with the properties it mirrors.
    /// </summary>
    public void Deconstruct(out ActivityRecoveredTargetEnhancerRequest request,
        out SelectorPairType selectorPair,
        out TargetDto matched,
        out IUiNodeX? matchedTargetNode,
        out IReadOnlyDictionary<string, string?> failedTargetVariables)
    {
        request = Request;
        selectorPair = SelectorPair;
        matched = Matched;
        matchedTargetNode = MatchedTargetNode;
        failedTargetVariables = FailedTargetVariables;
    }
}
