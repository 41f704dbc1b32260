/*
 * Proposes replacement fuzzy selectors when an activity's target or anchor could not be found, by
 * finding nearby elements whose text is close to the expected text. AnalyzeAsync first checks
 * config and ShouldRun. It then runs two zero-timeout fuzzy finds on a DeepCopy of the target: a
 * normal one, and an approximate one at 0.5 accuracy. GenerateAlternativeSelectors takes the
 * targets or anchors missed by the first find, scores the candidates from the second find, and
 * builds selectors for the best ones. GenerateExceptionFromDetection later turns that single
 * detection into a readable exception message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.Shared.Text;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis;

// This strategy works when we are unable to find the target or anchor specified.
// In this case, it will try to see if there are similar controls neaby and suggest change in selector text
// ex, A "Submit" button can be found with name "SUBMITE" etc.
//
// Prereqs: Unable to find target
[Guid("45F0D233-691A-4808-8F22-BE2EF8952AF9")]
internal class GenerateCloseMatchesStrategy : IFaultAnalyzer
{
    private readonly ITargetFindService _targetFindService;
    private readonly ISelectorService _selectorService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly ISelectionService _selectionService;
    private readonly ISelectionSessionData _selectionSessionData;
    private readonly IRuntimeAnalyzerConfigService _configService;

    /// <summary>
    /// May stay null when the factory's TryCreate fails, which is why every logging call goes
    /// through null-conditional access.
    /// </summary>
    private readonly ITaggedLogger _taggedLogger;

    public GenerateCloseMatchesStrategy(IRuntimeAnalyzerConfigService configService,
                                        ITargetFindService targetFindService, 
                                        ISelectorService selectorService,
                                        IDriverAsyncService driverAsyncService,
                                        ISelectionService selectionService,
                                        ISelectionSessionData selectionSessionData,
                                        ITaggedLoggerFactory logger)
    {
        _targetFindService = targetFindService;
        _selectorService = selectorService;
        _driverAsyncService = driverAsyncService;
        _selectionService = selectionService;
        _configService = configService;
        _selectionSessionData = selectionSessionData;
        // Only the logger is created with TryCreate; every other dependency is stored exactly as
        // it is passed in.
        logger.TryCreate(nameof(GenerateCloseMatchesStrategy), out _taggedLogger);
    }
    /// <summary>
    /// Replaced on every AnalyzeAsync call. GenerateAlternativeSelectors reads FuzzyMinScore and
    /// FuzzyMaxOptions from it, so it must be loaded before the selectors are generated.
    /// </summary>
    private GenerateCloseMatchesStrategyConfig _config = new();

    public async Task<AnalysisInformation?> AnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CollectDataSettings settings, CancellationToken token)
    {
        _taggedLogger?.Debug?.Write($"Analyzing for {nameof(GenerateCloseMatchesStrategy)}");

        // The config is fetched again on every analysis, so the Enabled, FuzzyMinScore and
        // FuzzyMaxOptions values reflect the current AI robot config.
        var aiRobotConfig = await _configService.GetAIRobotConfig();
        _config = aiRobotConfig.GetStrategyConfig<GenerateCloseMatchesStrategyConfig>();

        if (!_config.Enabled)
        {
            _taggedLogger?.Debug?.Write("Strategy is disabled from config");
            return null;
        }

        if (!await ShouldRun(runtimeData))
            return null;

        var target = runtimeData.TargetInfo.Target;
        // The search-step and FuzzyAccuracy edits below go to the object returned by DeepCopy, not
        // to the runtime target held in runtimeData.
        var targetClone = target.DeepCopy();

        // The bitwise AND with the Fuzzy flag clears every other search step. A target or anchor
        // without Fuzzy ends up with no steps at all, so both finds use only fuzzy selectors.
        targetClone.GetTargetAndAnchors().ForEach(t => t.SearchSteps &= TargetSearchSteps.Fuzzy);

        // Timeout 0 together with no waiting and no anchor search gives a single immediate lookup,
        // because the activity's own search has already failed.
        var findRequest = new TargetFindRequest
        {
            Target = targetClone,
            Timeout = 0,
            IsAnchorSearchRequired = false,
            WaitPrimaryUntilTimeout = false,
            ApplicationRuntimeData = runtimeData.ApplicationRuntimeData,
            EnableMinimizedWindows = true,
            LogSelectorClosestMatches = false,
            FuzzyOptions = new FuzzyOptions { }
        };

        // This baseline find records which targets or anchors already match through their fuzzy
        // selector. Those are later excluded from proposals.
        var normalSearch = await _targetFindService.FindAsync(findRequest, token);

        if (normalSearch == null)
        {
            _taggedLogger?.Debug?.Write("Find failed");
            return null;
        }

        // The same request object and the same clone are reused, so the second find differs from
        // the first only by approximate matching and the lowered 0.5 accuracy.
        findRequest.FuzzyOptions.EnableApproximateMatches = true;
        targetClone.GetTargetAndAnchors().ForEach(m => m.FuzzyAccuracy = 0.5);

        var fuzzySearch = await _targetFindService.FindAsync(findRequest, token);

        if (fuzzySearch == null)
            return null;

        // Both results are needed: the normal one decides which targets or anchors are unmatched,
        // and the approximate one supplies their candidate elements.
        var proposedSelectors = await GenerateAlternativeSelectors(targetClone, normalSearch, fuzzySearch, token);

        if (proposedSelectors == null)
        {
            _taggedLogger?.Debug?.Write("No proposed selectors");
            return null;
        }

        // Only one detection is produced, which matches GenerateExceptionFromDetection reading
        // only the first detection.
        var detections = new List<DetectionBase>
        {
            new ProposedSelectorsDetection(proposedSelectors)
        };

        return new AnalysisInformation(this) 
        {
            Detections = detections
        };
    }

    /// <summary>
    /// Returns false when a recovered node already exists or there is no target. It also returns
    /// false when the original search result still points to a valid node, or when none of the
    /// targets or anchors has the fuzzy step enabled.
    /// </summary>
    private async Task<bool> ShouldRun(ActivityRuntimeTargetContext runtimeData)
    {
        // The pattern both rejects a null target and binds it to orgTarget for the fuzzy check
        // below.
        if (runtimeData.TargetInfo?.RecoveredTargetNode != null
            || runtimeData.TargetInfo?.Target is not { } orgTarget)
            return false;

        var originalSearchResult = runtimeData.TargetInfo?.OriginalSearchResult;
        _taggedLogger?.Debug?.Write($"originalSearchResult: {originalSearchResult != null}");

        // A stored result alone is not enough; the node must still be valid in the driver for the
        // analysis to be skipped.
        if (originalSearchResult?.Target != null && await _driverAsyncService.IsValidAsync(originalSearchResult.Target.UiNode))
        {
            _taggedLogger?.Debug?.Write("Activity target was found, nothing more to do");
            return false;
        }

        if (!orgTarget.GetTargetAndAnchors().Any(t => t.IsEnabled(TargetSearchSteps.Fuzzy)))
        {
            _taggedLogger?.Debug?.Write($"No fuzzy selectors for target and/or anchors");
            return false;
        }

        return true;
    }

    public UiAutomationException? GenerateExceptionFromDetection(IEnumerable<DetectionBase> detectionBase, Exception initialException, CancellationToken token)
    {
        // Returns null unless the first detection is a ProposedSelectorsDetection with a non-empty
        // proposal list; any later detections are ignored.
        if (detectionBase.FirstOrDefault() is not ProposedSelectorsDetection { ProposedSelectors: { } targetProposals } || targetProposals.IsNullOrEmpty())
            return null;

        StringBuilder sb = new();

        sb.AppendLine(UiPath_UIAutomationNext.FuzzySelectorNotMatched);

        foreach (var proposal in targetProposals)
        {
            // Removing " ''" drops an empty quoted name from the debug name, so an element without
            // a name prints cleanly.
            sb.AppendLine(string.Format(UiPath_UIAutomationNext.FuzzySelectorNotMatchedSelector
                                        , Environment.NewLine
                                        , proposal.TargetOrAnchor.GetDebugName().Replace(" ''", "")));

            // The current partial selector is printed first, followed by its proposed
            // replacements.
            sb.AppendLine($"\t{proposal.TargetOrAnchor.FuzzyPartialSelector}");
            sb.AppendLine(UiPath_UIAutomationNext.FuzzySelectorNotMatchedProposed);

            foreach (var textProposal in proposal.ProposedSelectorAndText)
            {
                // The score is truncated, not rounded, to a percentage: a score of 0.876 prints as
                // [87%].
                sb.AppendLine($"\t[{(int)(textProposal.Score * 100)}%] {textProposal.Selector}");
            }
        }

        return new TargetOrAnchorChangedException(sb.ToString());        
    }

    private async Task<List<ProposedTextMatchesForTargetOrAnchor>?> GenerateAlternativeSelectors(ITarget target, ISearchResult result, ISearchResult fuzzySearchResult,CancellationToken token)
    {
        // Keeps one fuzzy match per target or anchor from the baseline find. Only the keys matter
        // here, as the set of items the fuzzy selector already found. A null SearchStepMatches
        // leaves this null, so every fuzzy-enabled item counts as unmatched.
        var selectorMatches = result.SearchStepMatches
                                    ?.Where(m => m.SearchStep == Enums.TargetSearchSteps.Fuzzy)
                                    .GroupBy(m => m.Target)
                                    .Select(g => g.First())
                                    .ToDictionary(m => m.Target);

        // The target/anchor that are not matched by selectors in the original execution, could be matched by fuzzy match.
        var targetOrAnchorsNotMatchedBySelectors
            = target.GetTargetAndAnchors()
                    .Where(t => t.IsEnabled(TargetSearchSteps.Fuzzy) && selectorMatches?.ContainsKey(t) != true)
                    .ToDictionary(kv => kv);

        // This count is taken before the approximate search results are filtered.
        _taggedLogger?.Debug?.Write($"Found {targetOrAnchorsNotMatchedBySelectors.Count} unmatched target/anchor(s)");

        // Unlike the baseline grouping, all element matches per unmatched target or anchor are
        // kept here, because each one is a candidate.
        var fuzzyMatches = fuzzySearchResult.SearchStepMatches
            ?.Where(m => m.SearchStep == TargetSearchSteps.Fuzzy && targetOrAnchorsNotMatchedBySelectors.ContainsKey(m.Target))
            .GroupBy(m => m.Target)
            .ToDictionary(kv => kv.Key, kv => kv.Select((targetMatch) => targetMatch.ElementMatch));

        _taggedLogger?.Debug?.Write($"Found fuzzy matches for {fuzzyMatches?.Count} target/anchor(s)");

        // Null only when the approximate find returned no search-step matches. An empty dictionary
        // instead falls through and returns null at the end.
        if (fuzzyMatches == null)
            return null;

        List<ProposedTextMatchesForTargetOrAnchor> proposedTexts = new List<ProposedTextMatchesForTargetOrAnchor>();

        foreach (var unmatched in fuzzyMatches)
        {
            var unmatchedTarget = unmatched.Key;
            var fuzzyMatchesOfUnmatchedTarget = unmatched.Value;

            // initialSelector gives the tag count that each generated selector must match further
            // down.
            _ = _selectorService.TryCreate(unmatchedTarget.FuzzyPartialSelector, out var initialSelector);

            _taggedLogger?.Debug?.Write($"Checking for {unmatchedTarget.GetDebugName()}");

            // Only UI-node matches carry a node to read text from and to build a selector for.
            var uiNodeMatches = fuzzyMatchesOfUnmatchedTarget.OfType<IUiNodeElementMatch>().ToList();

            if (uiNodeMatches.Count == 0)
                continue;

            var fuzzyChecks = _selectorService.GetFuzzyChecks(unmatchedTarget.FuzzySelector);

            // Without fuzzy checks the method falls back to NoText, and the text similarity is
            // then ignored in scoring.
            var textMethod = fuzzyChecks?.TextMethod ?? GetTextMethod.NoText;
            var targetText = fuzzyChecks?.Text ?? string.Empty;

            // Text is read for all candidate nodes in one call, keyed by node.
            var nodesWithText = textMethod == GetTextMethod.NoText ? new Dictionary<IUiNodeX, string>() :
                await _driverAsyncService.GetTextAsync(uiNodeMatches.Select(p => p.Node), textMethod, token);

            _taggedLogger?.Debug?.Write($"Text method {textMethod}");

            var filteredMatches = uiNodeMatches
                                .Select(m =>
                                {
                                    // When no text was read, text stays null, and in the NoText
                                    // case the score equals the match score.
                                    nodesWithText.TryGetValue(m.Node, out var text);
                                    var similarity =  PercentageLevenshtein.CalculateSimilarity(targetText ?? string.Empty, text, 0);

                                    _taggedLogger?.Debug?.Write($"Similarity for '{targetText}' & '{text}' is {similarity}");

                                    // The match score carries three times the weight of the text
                                    // similarity. For example, a score of 0.8 and a similarity of
                                    // 0.4 give (2.4 + 0.4) / 4 = 0.7.
                                    var finalScore = textMethod == Enums.GetTextMethod.NoText ? m.Score :  (m.Score * 3 + similarity) / 4;

                                    _taggedLogger?.Debug?.Write($"Final score '{finalScore}'");

                                    return new { Match = m, Text = text, Score = finalScore };
                                })
                                .Where(m => m.Score > _config.FuzzyMinScore)
                                .OrderByDescending(m => m.Score) // go in desc order, so we suggest the best one first in the exception
                                .Take(_config.FuzzyMaxOptions)   // limit the proposals to minimize activity runtime                                
                                .ToList();

            if (filteredMatches.Any())
            {
                var proposedForTarget = new List<ProposedTextMatchData>();

                foreach (var match in filteredMatches)
                {
                    // The application cache has to be resolved for each match, because candidates
                    // may sit under different top-level parents.
                    var appCache = await GetApplicationCacheAsync(match.Match.Node);

                    // IsTarget is derived from whether the missed item is ITargetAnchorable, and
                    // every created element is requested as the Fuzzy target type.
                    var newSelector = await _selectionSessionData.CreateAsync(new CreateElementRequest
                    {
                        IsTarget = unmatchedTarget is ITargetAnchorable,
                        OwnerTarget = unmatchedTarget.OwnerTarget,
                        NodeX = match.Match.Node,
                        ElementType = unmatchedTarget.ElementType,
                        TargetType = Enums.TargetType.Fuzzy,
                        ApplicationCache = appCache
                    }, token);

                    // Candidates for which no element could be created are dropped silently.
                    if (newSelector?.Created is not { } selector)
                        continue;

                    var fuzzySelector = _selectionService.GetFuzzySelector(selector.Element.FuzzyPartialSelector);

                    // This means the cursor is in a very deep tree, so child matching is suggested. We don't support it, so skip for now
                    if (fuzzySelector.Tags.Count != initialSelector.Tags.Count)
                        continue;

                    // Replaces the text check with the text actually read from the candidate, so
                    // the proposed selector describes that element rather than the old text.
                    if (textMethod != Enums.GetTextMethod.NoText)
                        _selectorService.UpdateFuzzyChecks(fuzzySelector, textMethod, match.Text ?? string.Empty);

                    // The selector is serialized with the fuzzy search options, and this XML
                    // string is what the exception message prints.
                    proposedForTarget.Add(new ProposedTextMatchData
                    {
                        Selector = fuzzySelector.ToXml(SelectorToXmlOptions.ForUiaNextFuzzySearch),
                        Text = match.Text ?? string.Empty,
                        Score = match.Score
                    });
                }

                // Targets or anchors with no surviving candidate produce no entry at all.
                if (proposedForTarget.Count > 0)
                {
                    proposedTexts.Add(new ProposedTextMatchesForTargetOrAnchor
                    {
                        TargetOrAnchor = unmatchedTarget,
                        ProposedSelectorAndText = proposedForTarget
                    });
                }
            }
        }

        // An empty result becomes null, which AnalyzeAsync treats as no detection.
        return proposedTexts.Count == 0 ? null : proposedTexts;
    }

    // For the given node, go all the way up to the top, and get or add the application cache of that
    // In context of fuzzy selection, there is no parent activity or host so we have to do it ourselves
    private async Task<IApplicationCache?> GetApplicationCacheAsync(IUiNodeX nodeX)
    {
        // The top-level parent identifies the application whose cache the new element needs.
        var topLevelParent = await _driverAsyncService.GetTopParentAsync(nodeX);

        // A missing parent yields a null cache, which is still passed on to CreateAsync.
        if (topLevelParent == null)
            return null;

        return await _selectionSessionData.GetOrAddApplicationCacheAsync(topLevelParent);
    }
}
