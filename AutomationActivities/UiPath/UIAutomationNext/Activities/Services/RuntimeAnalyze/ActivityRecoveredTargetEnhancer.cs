/*
 * Refines a target recovered after a failed search so its selectors keep as much of the failed
 * original as possible while still finding the same UI element. EnhanceTarget pairs the recovered
 * target and its anchors with the failed target and its anchors, then builds primary and fuzzy
 * selector pairs for each. A fixed list of strategies edits each pair tag by tag. After any
 * strategy reports a change, CheckEnhancedTargetStep searches with the edited selector and rolls
 * the edit back unless it finds the node recovery had matched. Finally the original options are
 * copied back, and a last search records the status and source of the result, falling back to the
 * inferred target when the statuses differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.TargetEnhancer;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class ActivityRecoveredTargetEnhancer : IActivityRecoveredTargetEnhancer
{
    private const string DesignVariableStart = "{{";
    private const string DesignVariableEnd = "}}";

    private readonly ISelectorService _selectorService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly ITargetFindService _targetFindService;
    private readonly ISelectorVariableExtractor _selectorVariableExtractor;
    private readonly ITaggedLogger? _logger;
    /// <summary>
    /// Strategies run in list order. Each one sees the selector as the previous strategies left it,
    /// including any rollbacks.
    /// </summary>
    private readonly IList<ITargetEnhancerStrategy> _strategies;

    public ActivityRecoveredTargetEnhancer(
        ISelectorService selectorService,
        IDriverAsyncService driverAsyncService,
        ITargetFindService targetFindService,
        ITaggedLoggerFactory? loggerFactory,
        ISelectorVariableExtractor selectorVariableExtractor)
    {
        _selectorService = selectorService;
        _driverAsyncService = driverAsyncService;
        _targetFindService = targetFindService;
        _selectorVariableExtractor = selectorVariableExtractor;
        // The logger stays null when no factory is supplied, so every log call below is
        // null-conditional.
        _logger = loggerFactory?.Create<ActivityRecoveredTargetEnhancer>();

        _strategies = new List<ITargetEnhancerStrategy>
        {
            new AddMissingAttributesOnMatchedStrategy(_driverAsyncService),
            new UpdateVariablesForSelectorStrategy(),
            new KeepRegexValuesFromOriginalIfWeCanStrategy(),
            new CleanupTextSelectorAttributesStrategy(),
        };
    }

    public async Task EnhanceTarget(ActivityRecoveredTargetEnhancerRequest request, CancellationToken token)
    {
        // The inferred DTO is deep-cloned so that enhancement never alters it, because
        // AddTargetStatus may still fall back to the inferred target. The double cast requires the
        // inferred DTO to be a TargetAnchorableDto; otherwise an InvalidCastException is thrown.
        var enhancedTarget = (TargetAnchorableDto)((TargetDto)request.MatchedTarget.InferredTargetDto).DeepClone();

        var failedTarget = request.FailedTarget.ToTargetDto();

        var matchedTargets = new List<TargetDto> { enhancedTarget };
        var failedAnchors = new List<TargetDto> { failedTarget };
        // Variables are extracted only when the Variable option is set and the failed target is an
        // argument target. Otherwise strategies get an empty, non-null dictionary.
        var failedTargetVariables = request.Options.HasFlag(TargetEnhancerOptions.Variable) &&
                                    request.FailedTarget is IArgumentTarget failedArgumentTarget
            ? _selectorVariableExtractor.ExtractVariables(failedArgumentTarget)
            : new Dictionary<string, string>();

        var targetsToNodes = new Dictionary<TargetDto, IUiNodeX?> { [enhancedTarget] = request.MatchedTarget.NodeX };

        if (enhancedTarget.Anchors != null)
        {
            // Enhance matched anchors
            enhancedTarget.Anchors.ForEachWithIndex(
                (anchor, idx) =>
                {
                    matchedTargets.Add(anchor);
                    // ElementAtOrDefault maps an anchor to null when fewer nodes than anchors were
                    // recorded. For example, with 3 anchors and 2 nodes, the third anchor gets a
                    // null node.
                    targetsToNodes[anchor] = request.MatchedTarget.AnchorsNodes?.ElementAtOrDefault(idx);
                });

            // Anchors are paired by position only when both targets have the same count. A null
            // failed anchor list never matches a non-null one. For example, 2 matched anchors
            // against 1 failed anchor gives failedAnchors = [failedTarget, matchedAnchor0,
            // matchedAnchor1], so each matched anchor is compared with itself.
            if (enhancedTarget.Anchors?.Length == failedTarget.Anchors?.Length)
            {
                failedTarget.Anchors!.ForEach(failedAnchors.Add);
            }
            else
            {
                enhancedTarget.Anchors!.ForEach(failedAnchors.Add);
            }
        }

        // Both lists hold the target plus one entry per matched anchor, so Zip pairs every matched
        // item.
        foreach (var (matched, failed) in matchedTargets.Zip(failedAnchors))
        {
            var matchedSelectors = new List<SelectorPairType>();

            if (!matched.PartialSelector.IsNullOrEmpty())
            {
                // When the failed item has no strict partial selector, a strict one is derived
                // from its fuzzy selector.
                var failedPartialSelector = !failed.PartialSelector.IsNullOrEmpty()
                    ? failed.PartialSelector
                    : FuzzyToStrictSelector(failed.FuzzyPartialSelector);

                if (!failedPartialSelector.IsNullOrEmpty())
                {
                    matchedSelectors.Add(new SelectorPairType(
                        TargetSearchSteps.Primary,
                        _selectorService.Create(matched.PartialSelector),
                        _selectorService.Create(failedPartialSelector)));
                }
            }

            if (!matched.FuzzyPartialSelector.IsNullOrEmpty())
            {
                // The fuzzy step falls back to the failed strict selector unchanged, with no
                // conversion.
                var failedFuzzyPartialSelector = !failed.FuzzyPartialSelector.IsNullOrEmpty()
                    ? failed.FuzzyPartialSelector
                    : failed.PartialSelector;

                if (!failedFuzzyPartialSelector.IsNullOrEmpty())
                {
                    matchedSelectors.Add(new SelectorPairType(
                        TargetSearchSteps.Fuzzy,
                        _selectorService.Create(matched.FuzzyPartialSelector),
                        _selectorService.Create(failedFuzzyPartialSelector)));
                }
            }

            var matchedTargetNode = targetsToNodes[matched];

            foreach (var selectorPair in matchedSelectors)
            {
                await ExecuteStrategies(
                    new EnhancementRequest
                    {
                        Request = request,
                        SelectorPair = selectorPair,
                        Matched = matched,
                        MatchedTargetNode = matchedTargetNode,
                        FailedTargetVariables = failedTargetVariables,
                    });

                // The accepted selector text is written back to the matched DTO right away. The
                // next pair's verification clones this DTO, so the fuzzy check sees the already
                // enhanced primary selector.
                switch (selectorPair.SearchStep)
                {
                    case TargetSearchSteps.Primary:
                        matched.PartialSelector = selectorPair.Matched.AsText;
                        break;
                    case TargetSearchSteps.Fuzzy:
                        matched.FuzzyPartialSelector = selectorPair.Matched.AsText;
                        break;
                }
            }
        }

        // The enhanced target keeps the failed target's visibility, wait-for-ready and
        // responsiveness settings rather than those inferred during recovery.
        RestoreOriginalOptions(request.FailedTarget, enhancedTarget);

        request.MatchedTarget.EnhancedTargetDto = enhancedTarget;

        await AddTargetStatus(request.ApplicationRuntimeData, request.MatchedTarget, token);
    }

    private async Task ExecuteStrategies(EnhancementRequest enhancementRequest)
    {
        var (request, selectorPair, matched, matchedTargetNode, _) = enhancementRequest;

        foreach (var strategy in _strategies)
        {
            // Tags are paired position by position only when both selectors have the same tag
            // count; otherwise only the last tags are paired. For example, 3 matched tags against
            // 2 failed tags give the single pair (last, last). Pairs with a null side are dropped,
            // so an empty tag list runs nothing. The pairing is rebuilt for every strategy, after
            // any earlier rollback.
            var strategyPairs = (selectorPair.Matched.Tags.Count == selectorPair.Failed.Tags.Count
                    ? selectorPair.Matched.Tags
                        .Zip(selectorPair.Failed.Tags, (matchedTag, failedTag) => (MatchedTag: matchedTag, FailedTag: failedTag))
                        .ToArray()
                    : new[]
                    {
                        (MatchedTag: selectorPair.Matched.Tags.LastOrDefault(), FailedTag: selectorPair.Failed.Tags.LastOrDefault())
                    })
                .Where(pair => pair.MatchedTag is not null && pair.FailedTag is not null)
                .ToArray();

            // The snapshot is taken once per strategy, before any tag pair is processed. A
            // rollback therefore restores the selector as it stood when this strategy started.
            var matchedSelectorModelClone = new SelectorModel(selectorPair.Matched.Tags);

            foreach (var strategyPair in strategyPairs)
            {
                var (matchedSelectorLastTag, failedSelectorLastTag) = strategyPair;

                if (await strategy.EnhanceStrategy(new EnhancementStrategyRequest
                    {
                        Request = enhancementRequest,
                        MatchedSelectorLastTag = matchedSelectorLastTag,
                        FailedSelectorLastTag = failedSelectorLastTag,
                    }))
                {
                    // Each successful edit is verified immediately, so one tag pair's change is
                    // checked before the next pair is tried.
                    var positiveResult = await CheckEnhancedTargetStep(request, matched, matchedTargetNode, selectorPair);

                    if (positiveResult is false)
                    {
                        // If after enhancement the target is not found - rollback the matched selector to
                        // the original partial selector that have been found initially.
                        selectorPair.Matched = matchedSelectorModelClone;
                    }
                }
            }
        }
    }

    private async Task<bool> CheckEnhancedTargetStep(
        ActivityRecoveredTargetEnhancerRequest request,
        TargetDto matchedTarget,
        IUiNodeX matchedNode,
        SelectorPairType selectorPairs)
    {
        // Verification works on a clone, so a rejected edit never reaches the matched DTO.
        var newMatchedTarget = (TargetDto)matchedTarget.DeepClone();

        switch (selectorPairs.SearchStep)
        {
            case TargetSearchSteps.Primary:
                newMatchedTarget.PartialSelector = selectorPairs.Matched.AsText;
                // SearchSteps is limited to the step being verified, so the search depends only on
                // the edited selector.
                newMatchedTarget.SearchSteps = TargetSearchSteps.Primary;
                break;
            case TargetSearchSteps.Fuzzy:
                newMatchedTarget.FuzzyPartialSelector = selectorPairs.Matched.AsText;
                newMatchedTarget.SearchSteps = TargetSearchSteps.Fuzzy;
                break;
        }

        var target = newMatchedTarget is TargetAnchorableDto newAnchorTargetDto
            ? TargetConverters.FromTargetDto(newAnchorTargetDto)
            : TargetConverters.FromTargetDto(newMatchedTarget);

        var (enhancedSearchResult, _) =
            await SearchTarget(request.ApplicationRuntimeData, target, CancellationToken.None);
        var enhancedTargetNode = enhancedSearchResult?.Target?.UiNode;

        if (enhancedTargetNode is null)
        {
            return false;
        }

        // Finding some element is not enough; it must equal the node recovery originally matched.
        // A different element counts as failure and triggers a rollback.
        return await _driverAsyncService.AreEqualAsync(enhancedTargetNode, matchedNode);
    }

    private static void RestoreOriginalOptions(
        ITargetAnchorable failedTarget,
        TargetAnchorableDto recoveredTarget)
    {
        recoveredTarget.Visibility = failedTarget.Visibility;
        recoveredTarget.WaitForReady = failedTarget.WaitForReady;
        recoveredTarget.IsResponsive = failedTarget.IsResponsive;
    }

    private async Task<(ISearchResult? SearchResult, RecoveredTargetStatus TargetStatus)> SearchTarget(
        IApplicationCardRuntimeData? appRuntimeData,
        ITarget? target,
        CancellationToken token)
    {
        if (appRuntimeData is null || target is null)
        {
            return (null, RecoveredTargetStatus.None);
        }

        // Timeout 0 with no waiting on the primary step makes a single immediate attempt, and
        // minimized windows are included.
        var targetFindRequest = new TargetFindRequest
        {
            Target = target,
            Timeout = 0,
            WaitPrimaryUntilTimeout = false,
            ApplicationRuntimeData = appRuntimeData,
            EnableMinimizedWindows = true,
            LogSelectorClosestMatches = false
        };

        try
        {
            var searchResult = await _targetFindService.FindAsync(targetFindRequest, token);

            // The not-visible flag is checked before the target, so a found but hidden element
            // reports NotVisible rather than Unique.
            if (searchResult?.IsTargetFoundButNotVisible is true)
            {
                return (searchResult, RecoveredTargetStatus.NotVisible);
            }

            if (searchResult?.Target is not null)
            {
                return (searchResult, RecoveredTargetStatus.Unique);
            }
        }
        catch (NodeAmbiguousException)
        {
            // An ambiguous match means the selector hit more than one element.
            return (null, RecoveredTargetStatus.NotUnique);
        }
        catch (NodeNotFoundException)
        {
            return (null, RecoveredTargetStatus.NotFound);
        }
        catch (Exception)
        {
            // This catch comes after the specific ones, so any other failure becomes Unknown
            // instead of propagating.
            return (null, RecoveredTargetStatus.Unknown);
        }

        // Reached only when the search neither threw nor returned a target.
        return (null, RecoveredTargetStatus.None);
    }

    private async Task AddTargetStatus(
        IApplicationCardRuntimeData? appRuntimeData,
        TargetDetection target,
        CancellationToken token)
    {
        if (appRuntimeData is null || target is null)
        {
            return;
        }

        // Source is set to Enhanced first and stays so unless the inferred target yields a
        // different status.
        target.TargetStatus = (await SearchTarget(
            appRuntimeData,
            target.EnhancedTargetDto.FromTargetDto(),
            token)).TargetStatus;
        target.RecoveredTargetSource = RecoveredTargetSource.Enhanced;

        // Unique and NotVisible are accepted outcomes. Every other status triggers a comparison
        // with the inferred target.
        switch (target.TargetStatus)
        {
            case RecoveredTargetStatus.Unique:
            case RecoveredTargetStatus.NotVisible:
                return;
        }

        _logger?.Debug?.Write(
            $"Enhanced selector search failed with status {target.TargetStatus}. Will be ignored");

        var inferredTargetStatus =
            (await SearchTarget(appRuntimeData, target.InferredTarget, token)).TargetStatus;

        // A differing inferred status replaces the enhanced one even if it is also a failure. For
        // example, enhanced NotFound and inferred NotUnique give source Inferred with status
        // NotUnique.
        if (inferredTargetStatus == target.TargetStatus)
        {
            _logger?.Debug?.Write("Inferred selector search has the same status");
            return;
        }

        target.RecoveredTargetSource = RecoveredTargetSource.Inferred;
        target.TargetStatus = inferredTargetStatus;
    }

    /// <summary>
    /// Returns null for null or unparsable input. Otherwise it removes empty-valued attributes from
    /// every tag and "check"-prefixed attributes from the last tag only, then returns the resulting
    /// text.
    /// </summary>
    private string? FuzzyToStrictSelector(string? fuzzySelector)
    {
        if (fuzzySelector is null)
        {
            return null;
        }

        if (!_selectorService.TryCreate(fuzzySelector, out var matchedModel))
        {
            return null;
        }

        foreach (var tag in matchedModel!.Tags)
        {
            tag.RemoveAttributes(a => a.Value.IsNullOrEmpty());
        }

        matchedModel.Tags.LastOrDefault()?.RemoveAttributes(a => a.Prefix == "check");

        return matchedModel.AsText;
    }
}
