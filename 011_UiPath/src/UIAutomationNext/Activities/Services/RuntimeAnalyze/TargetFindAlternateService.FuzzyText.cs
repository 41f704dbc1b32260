using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal partial class TargetFindAlternateService
{
    /// <summary>
    /// The target and anchors that the activity search matched keep their match; each one it did
    /// not match takes the fuzzy match whose text best fits its fuzzy text selectors (see
    /// GetFuzzyBestMatch). Null when one of them has no such match or no candidate pairs them up.
    /// </summary>
    public async Task<ISearchResult> FuzzyTextFind(ITarget target, ISearchResult result, ISearchResult fuzzySearchResult,
        Dictionary<ITarget, List<string>> targetFuzzySelectorsWithTextAttr, CancellationToken token)
    {
        var matched = new[] { result?.Target }.Concat(result?.Anchors ?? Array.Empty<ISearchTargetResult>())
            .Where(m => m?.Target != null && m.ElementMatch != null)
            .ToList();
        var container = new TargetMatchesContainer(target, target.GetAnchors(), 0);
        foreach (var targetOrAnchor in target.GetTargetAndAnchors())
        {
            var match = matched.FirstOrDefault(m => m.Target == targetOrAnchor);
            if (match != null)
            {
                var elementMatch = match.ElementMatch as IUiNodeElementMatch ??
                                   new UiNodeElementMatch(match.UiNode, match.ElementMatch.Region, match.ElementMatch.Score);
                container.Add(new TargetStepSearchResult { Target = targetOrAnchor, Step = match.SearchStep, Matches = [elementMatch] });
                continue;
            }

            var uiNodeMatches = (fuzzySearchResult?.SearchStepMatches ?? Enumerable.Empty<TargetElementMatch<ITarget, TargetSearchSteps>>())
                .Where(m => m.Target == targetOrAnchor)
                .Select(m => m.ElementMatch)
                .OfType<IUiNodeElementMatch>()
                .ToList();
            var (bestMatch, _) = await GetFuzzyBestMatch(targetFuzzySelectorsWithTextAttr, targetOrAnchor, uiNodeMatches, token);
            if (bestMatch == null)
            {
                _logger.Debug?.Write($"No fuzzy text match for {targetOrAnchor.Guid}");
                return null;
            }

            container.Add(new TargetStepSearchResult { Target = targetOrAnchor, Step = TargetSearchSteps.FuzzyText, Matches = [bestMatch.Match] });
        }

        var bestMatches = container.GetBestMatch();
        return bestMatches != null ? ToSearchResult(bestMatches, null, container) : null;
    }
}
