/*
 * Finds a replacement UI target by fuzzy search: it groups the fuzzy matches by target and by
 * anchor, passes their regions to the Anchor2 service to build geometric candidates, and then
 * narrows those candidates by comparing each one's UI node text with the expected text.
 * FindNewTarget drives the flow. GetBestMatch runs FilterCandidatesByTextAsync once for each of
 * the target and its anchors, on a candidate list that shrinks with each pass. Candidate
 * accumulates the text score from every pass it survives and blends it with its content score. Up
 * to three runner-up candidates are mapped back to UI node matches and returned as AllMatches; the
 * target and anchors are filled in only when a best match clears the score threshold.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Anchor2;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using IAnchor2Service = UiPath.Shared.Anchor2.IAnchor2Service;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class FuzzyTargetFinder : BaseTargetFuzzyFinder, IFuzzyTargetFinder
{
    /// <summary>
    /// Pairs a candidate with the global score it had when GetAlternativeMatches built the list.
    /// That score is later written onto the matching UI node element matches.
    /// </summary>
    private record AlternativeMatch(Candidate Candidate, double Score);

    /// <summary>
    /// Wraps one Anchor2 match and collects a text score from each filtering pass that keeps it,
    /// whether the pass ran for the target or for an anchor.
    /// </summary>
    private class Candidate
    {
        private double _totalTextScore;

        private int _textScoreCount;

        public Anchor2Match Match { get; init; }

        /// <summary>
        /// Mean of all text scores added so far, or 0 when no pass could score this candidate's
        /// text.
        /// </summary>
        public double TextScore => _textScoreCount != 0 ? (_totalTextScore / _textScoreCount) : 0;

        /// <summary>
        /// With a content score of 0.7, a text score of 0.9 reaches the threshold and gives (0.7*4
        /// + 0.9*6)/10 = 0.82. A text score of 0.6 gives (0.7 + 0.6)/2 = 0.65 instead.
        /// </summary>
        public double GlobalScore()
        {
            if (_textScoreCount == 0)
            {
                return GetContentScore();
            }

            return ShouldIncreaseTextWeight
                ? ((GetContentScore() * 4) + (TextScore * 6)) / 10
                : (GetContentScore() + TextScore) / 2;
        }

        public void AddTextScore(double textScore)
        {
            _totalTextScore += textScore;
            _textScoreCount++;
        }

        /// <summary>
        /// Averages the target's content score with the mean anchor content score. For example, a
        /// target score of 0.8 and a ContentTotalScore of 1.2 over two anchors give (0.8 + 0.6)/2 =
        /// 0.7.
        /// </summary>
        private double GetContentScore() => Match.Anchors.Count == 0
            ? Match.Target.ContentScore
            : (Match.Target.ContentScore + Match.ContentTotalScore / Match.Anchors.Count) / 2;

        /// <summary>
        /// Strong text evidence, at or above the same 0.75 used for the final cutoff, shifts the
        /// blend to 60% text.
        /// </summary>
        private bool ShouldIncreaseTextWeight => TextScore >= TotalScoreThreshold;
    }

    /// <summary>
    /// Any text match scoring below this ends the filtering loop, so candidates whose text was not
    /// yet matched are dropped.
    /// </summary>
    private const double MinTextScore = 0.5;

    /// <summary>
    /// Used in three places: as the text-weight switch in Candidate, as the strict lower bound when
    /// ranking candidates, and as the minimum global score that FindNewTarget accepts.
    /// </summary>
    private const double TotalScoreThreshold = 0.75;

    private const double MinAlternativeTextScore = 0.5;

    /// <summary>
    /// When several candidates pass the threshold, the highest one is still taken if it reaches
    /// this score.
    /// </summary>
    private const double TotalDuplicatedScoreThreshold = 0.9;

    private readonly IDriverService _driverService;

    private readonly IAnchor2Service _anchor2Service;

    private readonly IDriverAsyncService _driverAsyncService;

    private readonly ITextMatchingService _textMatchingService;

    private readonly IFuzzyTextAugmenter _fuzzyTextAugmenter;

    private readonly ITaggedLogger _logger;

    public FuzzyTargetFinder(
        IDriverService driverService,
        ISelectionService selectionService,
        ITargetFindService targetFindService,
        ITaggedLoggerFactory taggedLoggerFactory,
        IAnchor2Service anchor2Service,
        IDriverAsyncService driverAsyncService,
        ITextMatchingService textMatchingService,
        IFuzzyTextAugmenter fuzzyTextAugmenter)
        : base(selectionService, targetFindService, taggedLoggerFactory.Create<FuzzyTargetFinder>())
    {
        _driverService = driverService;
        _anchor2Service = anchor2Service;
        _driverAsyncService = driverAsyncService;
        _textMatchingService = textMatchingService;
        _fuzzyTextAugmenter = fuzzyTextAugmenter;
        _logger = taggedLoggerFactory.Create<FuzzyTargetFinder>();
    }

    public async Task<(NewTargetInferMethod method, ISearchResult searchResult)?> FindNewTarget(
        ActivityRuntimeTargetContext runtimeContext,
        FuzzyTargetFinderParameters parameters,
        CancellationToken token)
    {
        Logger.Debug?.Write("Fuzzy.FindNewTarget:: Trying to find new fuzzy target");
        // Without a stored anchorable target there is no design-time geometry to compare against.
        var target = runtimeContext.TargetInfo?.Target;
        if (target is null)
        {
            Logger.Debug?.Write("Fuzzy.FindNewTarget:: Target is not anchorable");
            return default;
        }

        var fuzzySearchResult = await GetSearchResult(runtimeContext, target, parameters?.FuzzyOptions, token);

        if (fuzzySearchResult?.SearchStepMatches is null)
        {
            Logger.Debug?.Write("Fuzzy.FindNewTarget:: No matches were found");
            return default;
        }

        // Groups the search matches by the ITarget they were found for, so each of the target and
        // its anchors gets its own list of regions.
        var matchesPerTargetOrAnchor = fuzzySearchResult.SearchStepMatches
            .GroupBy(m => m.Target)
            .ToDictionary(kv => kv.Key);

        // Each of the target and its anchors needs at least one match. Otherwise the anchor
        // lookups below would miss a key in the dictionary.
        if (matchesPerTargetOrAnchor.Count != target.GetTargetAndAnchors().Count())
        {
            Logger.Debug?.Write("Fuzzy.FindNewTarget:: No matches for a target or one of the anchors");
            return default;
        }

        // The scale factors let Anchor2 relate design-time rectangles to runtime regions. The
        // runtime factor defaults to 1 when the context has none.
        var container = new Anchor2Container
        {
            Version = Anchor2Version.Version20,
            DesignTimeScaleFactor = target.DesignTimeScaleFactor,
            RuntimeScaleFactor = runtimeContext.ScaleFactor ?? 1,
            IsResponsiveEnabled = true,
            RelationThresholdProvider = RecoveryRelationThresholdProvider.Instance,
            SimilarityThresholdProvider = RecoveryRelationThresholdProvider.Instance
        };
        // Anchors are added in GetAnchors order, and GetRefRegion relies on that order when it
        // indexes a candidate's anchors.
        container.Target = new TargetInfo(target.DesignTimeRectangle);
        container.Target.AddMatches(matchesPerTargetOrAnchor[target]
            .Select(m => new Area(m.Region, m.Score)));

        var anchorMatchesList = new List<IAnchorInfo>();
        foreach (var anchor in target.GetAnchors())
        {
            var anchorElementMatch = matchesPerTargetOrAnchor[anchor];

            anchorMatchesList.Add(new AnchorInfo(anchor.DesignTimeRectangle,
                anchorElementMatch.Select(m => new Area(m.Region, m.Score)),
                AnchorType.Unspecified));
        }

        container.Anchors = anchorMatchesList;

        var matches = (await _anchor2Service.GetMatchesAsync(container, token)).ToList();
        Logger.Debug?.Write($"Fuzzy.FindNewTarget:: Anchor2Service found {matches.Count} candidates");

        var (bestMatch, alternativeMatches) = await GetBestMatch(target, parameters, matches, fuzzySearchResult, token);

        // The best candidate must not also appear among its own alternatives.
        if (bestMatch is not null && alternativeMatches is not null)
        {
            alternativeMatches.RemoveWhere(m => m.Candidate == bestMatch);
        }

        var allAlternativeMatches = GetAlternativeTargetMatches(target, matchesPerTargetOrAnchor, alternativeMatches);
        if (bestMatch is null)
        {
            return ToAlternativeMatchesOnlyResult(allAlternativeMatches);
        }

        _logger.Debug?.Write($"Best match score {bestMatch.GlobalScore()}");

        // Can fail when GetBestMatch returned its single remaining candidate early, since that
        // path skips the threshold filter.
        if (bestMatch.GlobalScore() < TotalScoreThreshold)
        {
            _logger.Debug?.Write($"Best match score lower than threshold {TotalScoreThreshold}");
            return ToAlternativeMatchesOnlyResult(allAlternativeMatches);
        }

        // The UI node for the result is found by exact region equality with the Anchor2
        // candidate's target region.
        var targetMatch = matchesPerTargetOrAnchor[target].FirstOrDefault(m => m.Region == bestMatch.Match.Target.Region);

        if (targetMatch is null)
        {
            _logger.Debug?.Write("Can't find node for best match");
            return ToAlternativeMatchesOnlyResult(allAlternativeMatches);
        }

        // Pairs each matched anchor region with its design-time anchor by position. Within each
        // region it picks the largest search match, and anchors with no contained match are left
        // out.
        var anchorMatches = bestMatch.Match.Anchors
            .Zip(target.GetAnchors(), (match, anchor) =>
                matchesPerTargetOrAnchor[anchor].Where(m => match.Region.Contains(m.Region)))
            .Select(g => g.OrderByDescending(x => x.Region.Area()).FirstOrDefault())
            .Where(anchorMatch => anchorMatch is not null)
            .ToList();

        // The target's element score is the candidate's text score rather than its search score.
        // Every anchor reuses the target's search step.
        return (
            NewTargetInferMethod.FuzzySearch,
            new SearchResult
            {
                Target = new SearchTargetResult
                {
                    ElementMatch = new ElementMatch(targetMatch.Region, bestMatch.TextScore),
                    SearchStep = targetMatch.SearchStep,
                    UiNode = targetMatch.ElementMatch is IUiNodeElementMatch nodeMatch ? nodeMatch.Node : null
                },
                Anchors = anchorMatches.Select(anchor => new SearchTargetResult
                {
                    ElementMatch = new ElementMatch(anchor.Region, anchor.Score),
                    SearchStep = targetMatch.SearchStep,
                    UiNode = anchor.ElementMatch is IUiNodeElementMatch nodeMatch ? nodeMatch.Node : null
                }).ToArray(),
                AllMatches = allAlternativeMatches
            }
        );
    }

    /// <summary>
    /// One candidate for each alternative: the target's node match and each anchor's at the same
    /// place in their lists, as far as every list goes.
    /// </summary>
    private static List<TargetElementMatches<ITarget, TargetSearchSteps>> ToTargetElementMatches(
        ITargetAnchorable target, Dictionary<ITarget, List<IUiNodeElementMatch>> matches)
    {
        // Without a node match for the target itself, no alternative can be built.
        if (!matches.TryGetValue(target, out var targetMatches))
        {
            return [];
        }

        var anchors = target.GetAnchors().Where(matches.ContainsKey).ToList();
        // For example, 3 target matches and anchor lists of 2 and 3 yield 2 alternatives.
        var count = anchors.Select(a => matches[a].Count).Append(targetMatches.Count).Min();
        return Enumerable.Range(0, count).Select(i => new TargetElementMatches<ITarget, TargetSearchSteps>
        {
            Target = ToTargetElementMatch(target, targetMatches[i]),
            Anchors = anchors.Select(a => ToTargetElementMatch(a, matches[a][i])).ToList()
        }).ToList();
    }

    private static TargetElementMatch<ITarget, TargetSearchSteps> ToTargetElementMatch(ITarget target, IUiNodeElementMatch match) =>
        new() { Target = target, SearchStep = TargetSearchSteps.UiAutomation, ElementMatch = match };

    private static (NewTargetInferMethod, ISearchResult) ToAlternativeMatchesOnlyResult(
        List<TargetElementMatches<ITarget, TargetSearchSteps>> allAlternativeMatches)
    {
        return (
            NewTargetInferMethod.FuzzySearch,
            new SearchResult
            {
                AllMatches = allAlternativeMatches
            });
    }

    private static List<TargetElementMatches<ITarget, TargetSearchSteps>> GetAlternativeTargetMatches(
        ITargetAnchorable target,
        Dictionary<ITarget, IGrouping<ITarget, TargetElementMatch<ITarget, TargetSearchSteps>>> matchesPerTargetOrAnchor,
        IList<AlternativeMatch> alternativeMatches)
    {
        var targetElementsAlternativeMatches = new Dictionary<ITarget, List<IUiNodeElementMatch>>();
        foreach (var targetOrAnchor in matchesPerTargetOrAnchor)
        {
            // For each alternative, looks up the UI Automation match of this target or anchor at
            // the region that the candidate places it in. Alternatives that resolve to no UI node
            // are dropped, and the rest keep their descending-score order.
            var resultsToCheck = alternativeMatches?
                .Select(a => (AlternativeMatch: a, TargetElementMatch: matchesPerTargetOrAnchor[targetOrAnchor.Key]
                    .FirstOrDefault(m => CheckTargetElementMatchByRegion(
                        targetOrAnchor.Key,
                        m,
                        GetRefRegion(targetOrAnchor.Key, a.Candidate.Match)))))
                .Where(a => a.TargetElementMatch?.ElementMatch is IUiNodeElementMatch)
                .ToList();

            // After the filter no entry is null, so this skips only when there are no alternatives
            // or none resolved.
            if (resultsToCheck is null || resultsToCheck.All(c => c.TargetElementMatch is null))
            {
                continue;
            }

            // Overwrites each resolved element match's score with the alternative's global score,
            // so AllMatches ranks candidates rather than raw search hits.
            resultsToCheck
                .ForEach(m => ((ElementMatch)m.TargetElementMatch.ElementMatch).Score = m.AlternativeMatch.Score);

            var nodeElementMatches = resultsToCheck
                .Select(m => m.TargetElementMatch.ElementMatch as IUiNodeElementMatch)
                .ToList();

            targetElementsAlternativeMatches.Add(targetOrAnchor.Key, nodeElementMatches);
        }

        return ToTargetElementMatches(target, targetElementsAlternativeMatches);
    }

    private async Task<(Candidate bestMatch, IList<AlternativeMatch> alternativeMatches)> GetBestMatch(
        ITarget target,
        FuzzyTargetFinderParameters parameters,
        IList<Anchor2Match> targetMatches,
        ISearchResult fuzzySearchResult,
        CancellationToken token)
    {
        Logger.Debug?.Write($"GetBestMatch:: checking {targetMatches.Count} candidates");
        var candidates = targetMatches
            .Select(t => new Candidate
            {
                Match = t
            })
            .ToList();

        // Text can only be read from UI nodes, so without any UI Automation match nothing is
        // scored and the result is (null, null).
        if (fuzzySearchResult.SearchStepMatches.All(s => s.SearchStep != TargetSearchSteps.UiAutomation))
        {
            Logger.Debug?.Write("GetBestMatch:: no uiNodes found");
            return default;
        }

        // Each pass filters by the text of one of the target or its anchors. A candidate's
        // TextScore therefore averages over all the passes it has survived.
        foreach (var tar in target.GetTargetAndAnchors())
        {
            Logger.Debug?.Write($"GetBestMatch ::: [{tar.GetDebugName()}] -> start filtering");
            candidates = await FilterCandidatesByTextAsync(tar, parameters, candidates, fuzzySearchResult, token);

            Logger.Debug?.Write($"GetBestMatch ::: [{tar.GetDebugName()}] -> {candidates.Count} remaining after filtering");
            // With one candidate or none left, that is the answer, and no alternatives are
            // reported.
            if (candidates.Count <= 1)
            {
                Logger.Debug?.Write($"GetBestMatch ::: [{tar.GetDebugName()}] -> return first or default");
                return (candidates.FirstOrDefault(), default);
            }

            // Only the target's own text can pick a winner early; anchor passes merely narrow the
            // list.
            if (tar.IsAnchor())
            {
                continue;
            }

            // A perfect average text score wins outright when SingleOrDefaultSafe yields one such
            // candidate.
            var bestMatchBasedOnTargetTextMatch = candidates.Where(c => c.TextScore.AreEqual(1)).SingleOrDefaultSafe();
            if (bestMatchBasedOnTargetTextMatch is not null)
            {
                Logger.Debug?.Write(
                    $"GetBestMatch ::: [{tar.GetDebugName()}] -> Found candidate with perfect target text match");
                return (bestMatchBasedOnTargetTextMatch, GetAlternativeMatches(candidates));
            }
        }

        // Alternatives are taken before the threshold filter, so candidates between 0.5 and 0.75
        // can still be offered.
        var alternativeMatches = GetAlternativeMatches(candidates);

        candidates = candidates
            .OrderByDescending(c => c.GlobalScore())
            .Where((c => c.GlobalScore() > TotalScoreThreshold))
            .ToList();

        // One candidate above the threshold is taken directly; otherwise the highest-scoring
        // candidate is taken if it reaches 0.9, else null.
        return (
            candidates.SingleOrDefaultSafe()
            ?? candidates.FirstOrDefault(c => c.GlobalScore() >= TotalDuplicatedScoreThreshold),
            alternativeMatches);
    }

    private async Task<List<Candidate>> FilterCandidatesByTextAsync(
        ITarget target,
        FuzzyTargetFinderParameters parameters,
        IList<Candidate> candidates,
        ISearchResult searchResult,
        CancellationToken token)
    {
        // Resolves each candidate to the UI node found for this target or anchor at its region.
        // Candidates without a node contribute no text.
        var nodes = candidates
            .Select(c => GetNodeElementMatchByRegion(target, c.Match, searchResult)?.Node)
            .Where(n => n is not null).ToList();

        var fuzzyChecks = _fuzzyTextAugmenter.GetFuzzySelectorsWithText(target).FirstOrDefault();
        IReadOnlyDictionary<IUiNodeX, string> objectsText;
        string originalFuzzyText;
        // An explicit text method from the fuzzy selector takes precedence. Otherwise the text
        // attribute named in the parameters is read and compared with the expected attribute
        // value.
        if (fuzzyChecks?.Text is not null && fuzzyChecks.TextMethod is not GetTextMethod.Auto && nodes.Count > 0)
        {
            objectsText = await _driverAsyncService.GetTextAsync(nodes, fuzzyChecks.TextMethod, token);
            originalFuzzyText = (fuzzyChecks?.Text ?? string.Empty).Trim();
        }
        else
        {
            objectsText = await GetTextAttributesAsync(nodes, parameters?.TextAttributeName);
            originalFuzzyText = parameters?.TextAttributeValue;
        }

        // Without texts or expected text, the pass neither scores nor removes anything.
        if (objectsText is null || originalFuzzyText.IsNullOrWhiteSpace())
        {
            // cannot check text similarity, return initial matches
            return candidates.ToList();
        }

        var remainingCandidates = new List<Candidate>();
        var candidatesAndText = new Dictionary<string, List<Candidate>>();

        foreach (var candidate in candidates)
        {
            var candidateNode = GetNodeElementMatchByRegion(target, candidate.Match, searchResult);
            // A candidate with no UI node cannot be judged by text, so it is kept without a text
            // score.
            if (candidateNode is null)
            {
                remainingCandidates.Add(candidate);
                continue;
            }

            // A node without text falls into the empty-string group, because candidates are
            // grouped by their trimmed text.
            objectsText.TryGetValue(candidateNode.Node, out var candidateText);

            candidateText = candidateText?.Trim() ?? string.Empty;

            if (candidatesAndText.ContainsKey(candidateText))
            {
                candidatesAndText[candidateText].Add(candidate);
            }
            else
            {
                candidatesAndText.Add(candidateText, [candidate]);
            }
        }

        // Each round asks the matching service for the best remaining text among the groups. If
        // "Submit order" scores 0.8 against "Submit", its candidates are kept and scored; a later
        // "Cancel" at 0.3 ends the loop, and the candidates in the "Cancel" group are dropped.
        do
        {
            var match = await _textMatchingService.Match(new TextMatchRequest
            {
                Needle = originalFuzzyText,
                Haystack = candidatesAndText.Keys.ToList(),
                SemanticHeaders = RecoveryConstants.SemanticHeaders
            }, token);
            
            _logger.Debug?.Write(
               $"'{match?.Text}' is similar to '{originalFuzzyText}': {match?.MatchType} ({match?.Score})");

            // A null match skips this check and is caught by the next one.
            if (match is not null && match.Score < MinTextScore)
            {
                break;
            }

            // A returned text that is not a group key cannot be mapped back to candidates, so the
            // loop stops.
            if (match?.Text is null || !candidatesAndText.TryGetValue(match.Text, out var currentCandidates))
            {
                break;
            }

            // A perfect match ends the pass with only the first candidate of that group, even when
            // several share the text. This makes GetBestMatch stop with that candidate.
            if (match.MatchType == TextMatchType.PerfectMatch)
            {
                var candidate = currentCandidates.First();
                candidate.AddTextScore(match.Score);
                return [candidate];
            }
            
            currentCandidates.ForEach(candidate =>
            {
                candidate.AddTextScore(match.Score);
                remainingCandidates.Add(candidate);
            });

            // Removing the matched text makes the next round look for the next-best text.
            candidatesAndText.Remove(match.Text);
        } while (candidatesAndText.Any());

        return remainingCandidates;
    }

    /// <summary>
    /// Returns null when no attribute is named, which makes the caller keep all candidates
    /// unfiltered.
    /// </summary>
    private async Task<IReadOnlyDictionary<IUiNodeX, string>> GetTextAttributesAsync(
        List<IUiNodeX> nodes,
        UiNodeAttribute extraTextAttribute)
    {
        if (extraTextAttribute is null)
        {
            return null;
        }

        return await _driverService.GetAttributeAsync<string>(nodes, extraTextAttribute);
    }

    /// <summary>
    /// Finds the first UI Automation search match recorded for this target or anchor at exactly the
    /// candidate's region, or null.
    /// </summary>
    private static IUiNodeElementMatch GetNodeElementMatchByRegion(ITarget target, Anchor2Match candidate,
        ISearchResult searchResult)
    {
        var refRegion = GetRefRegion(target, candidate);
        return searchResult.SearchStepMatches.FirstOrDefault(s => CheckTargetElementMatchByRegion(target, s, refRegion))
            ?.ElementMatch as IUiNodeElementMatch;
    }

    private static bool CheckTargetElementMatchByRegion(ITarget target,
        TargetElementMatch<ITarget, TargetSearchSteps> s, Rectangle refRegion)
    {
        // Regions must be equal, not just overlapping; a match that is off by one pixel does not
        // count.
        return s.Target == target
               && s.SearchStep == TargetSearchSteps.UiAutomation
               && s.Region == refRegion;
    }

    private static Rectangle GetRefRegion(ITarget target, Anchor2Match candidate)
    {
        var refRegion = candidate.Target.Region;

        // For an anchor, the candidate's anchor at the same index in the owner target's anchor
        // list supplies the region.
        if (target.IsAnchor())
        {
            refRegion = candidate.Anchors[target.OwnerTarget.GetAnchorIndex(target)].Region;
        }

        return refRegion;
    }

    /// <summary>
    /// Keeps at most the three best candidates whose global score is at least 0.5, highest first.
    /// </summary>
    private static IList<AlternativeMatch> GetAlternativeMatches(List<Candidate> candidates)
    {
        return candidates
            .Select(c => new AlternativeMatch(c, c.GlobalScore()))
            .Where(c => c.Score >= MinAlternativeTextScore)
            .OrderByDescending(c => c.Score)
            .Take(3)
            .ToList();
    }
}
