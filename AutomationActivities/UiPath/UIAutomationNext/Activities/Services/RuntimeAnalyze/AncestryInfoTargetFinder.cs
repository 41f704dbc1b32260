/*
 * Recovers a UI target at runtime from persisted ancestry data for the target and its anchors.
 * FindNewTarget first has AddAncestryInfoToTarget load that data and turn it into tag candidates
 * per target or anchor, and stops if that yields nothing. It then tries a plain search, a fuzzy
 * search fed with both the strict and approximate-match results, and finally a fuzzy text search
 * using the tag candidates. The first valid result is returned, paired with the method that found
 * it. GetTargetsAttributes, SameGuids and GetNodeSelectorAttributesByGuid match the loaded data
 * back to the target and anchors by Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using static System.String;

// ReSharper disable once CheckNamespace
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class AncestryInfoTargetFinder : BaseTargetFuzzyFinder, IAncestryInfoTargetFinder
{
    private readonly ITargetFindAlternateService _targetFindAlternateService;
    private readonly IAncestryPersistenceService _ancestryPersistenceService;

    public AncestryInfoTargetFinder(
        ISelectionService selectionService,
        ITargetFindService targetFindService,
        ITargetFindAlternateService targetFindAlternateService,
        IAncestryPersistenceService ancestryPersistenceService,
        ITaggedLoggerFactory taggedLoggerFactory)
        : base(selectionService,
            targetFindService,
            taggedLoggerFactory.Create<AncestryInfoTargetFinder>())
    {
        _targetFindAlternateService = targetFindAlternateService;
        _ancestryPersistenceService = ancestryPersistenceService;
    }

    public async Task<(NewTargetInferMethod method, ISearchResult searchResult)?> FindNewTarget(
        ActivityRuntimeTargetContext runtimeContext,
        FuzzyTargetFinderParameters parameters,
        CancellationToken token)
    {
        Logger.Debug?.Write("Trying to find new ancestry target");

        var document = runtimeContext.TargetInfo?.Target;

        if (document == null)
        {
            Logger.Debug?.Write("No target found");
            return null;
        }

        // TargetInfo cannot be null here because Target was just read from it and was non-null.
        var ancestryParent = runtimeContext.TargetInfo!.AncestryParentTarget;

        var targetFuzzySelectorsWithTextAttr = await AddAncestryInfoToTarget(
            document,
            ancestryParent,
            runtimeContext.WorkflowInstanceId,
            token);

        // Null stops the whole search before any searching happens, since the last step needs
        // these candidates.
        if (targetFuzzySelectorsWithTextAttr == null)
        {
            Logger.Debug?.Write("No targetFuzzySelectorsWithTextAttr found");
            return null;
        }

        // A null search result becomes an empty SearchResult so the fuzzy steps below always
        // receive non-null arguments.
        var resultSearchParent = await GetSearchResult(runtimeContext, document, new FuzzyOptions(), token) ??
                                 new SearchResult { Target = null };
        if (IsValidSearchMatchResult(resultSearchParent))
            return (NewTargetInferMethod.AncestrySearch, resultSearchParent);

        var resultSearchParentApproximateMatches = await GetSearchResult(runtimeContext, document,
            FuzzyOptions.WithApproximateMatches(), token) ?? new SearchResult { Target = null };

        // Runs only when the plain search gave no valid match.
        var resultSearchFuzzy = await _targetFindAlternateService.FuzzyFind(
            runtimeContext,
            resultSearchParent,
            resultSearchParentApproximateMatches,
            token);

        if (IsValidSearchMatchResult(resultSearchFuzzy))
            return (NewTargetInferMethod.AncestryFuzzySearch, resultSearchFuzzy);

        // This is the last fallback, and its null result is passed on as null.
        var result = await _targetFindAlternateService.FuzzyTextFind(
            document,
            resultSearchParent,
            resultSearchParentApproximateMatches,
            targetFuzzySelectorsWithTextAttr,
            token);

        if (result == null)
            return null;

        return (NewTargetInferMethod.AncestryFuzzyTextSearch, result);
    }

    private async Task<Dictionary<ITarget, List<string>>?> AddAncestryInfoToTarget(
        ITargetAnchorable target,
        ITargetAnchorable? ancestryParent,
        string workflowInstanceIdStr,
        CancellationToken token)
    {
        Logger.Debug?.Write($"Finding new target based on ancestry info using WorkflowInstanceId '{workflowInstanceIdStr}' and target Guid {target.Guid} with {target.GetAnchors().Count()} anchors");

        // A workflow instance id that does not parse as a Guid ends the search with null.
        if (!Guid.TryParse(workflowInstanceIdStr, out var result))
            return null;

        // Data is keyed by the parent when one exists, otherwise by the target itself.
        var nodeSelectorAttributes =
            await _ancestryPersistenceService.LoadTargetAnchorsAncestryAsync(result, ancestryParent ?? target, token);
        var targetsAttributes = GetTargetsAttributes(target, ancestryParent, nodeSelectorAttributes);

        if (targetsAttributes == null)
        {
            Logger.Debug?.Write("No attributes found");
            return null;
        }

        var targetFuzzySelectorsWithTextAttr = new Dictionary<ITarget, List<string>>();
        foreach (var targetAttributes in targetsAttributes)
        {
            var targetOrAnchor = targetAttributes.Item1;
            var attributes = targetAttributes.Item2;

            // Skip the first element of the ancestry chain when it is the selected one
            var taken = (attributes.FirstOrDefault()?.IsSelected ?? false) ? 1 : 0;

            // Entries whose tag cannot be built are dropped before the skip is applied.
            var fuzzyTagCandidates = attributes
                .Select(GetTagWithAttributes)
                .Where(t => t != null)
                .Skip(taken)
                .ToList();

            // One target or anchor without candidates discards the whole result, not just that
            // entry.
            if (fuzzyTagCandidates.Count == 0)
            {
                Logger.Debug?.Write("No valid tags found");
                return null;
            }

            AddOrSetFuzzyTextAttribute(targetFuzzySelectorsWithTextAttr, targetOrAnchor, fuzzyTagCandidates);
        }

        return targetFuzzySelectorsWithTextAttr;
    }

    private IList<(ITarget, List<NodeSelectorAttributes>)>? GetTargetsAttributes(
        ITarget target,
        ITarget? ancestryParent,
        TargetAnchorsNodeSelectorAttributes? nodeSelectorAttributes)
    {
        if (nodeSelectorAttributes == null)
        {
            Logger.Debug?.Write("NodeSelectorAttributes is null");
            return null;
        }

        var targetAndAnchors = new List<(ITarget, List<NodeSelectorAttributes>)>();

        // With a parent, the loaded data belongs to the parent, so the target is looked up by Guid
        // among it. Only the target is added, with its full ancestry rather than just selected
        // entries.
        if (ancestryParent != null)
        {
            var taTemp = GetNodeSelectorAttributesByGuid(target, nodeSelectorAttributes);
            if (taTemp == null)
            {
                Logger.Debug?.Write($"Guid {target.Guid} not found in ancestry parent");
                return null;
            }

            targetAndAnchors.Add((target, taTemp));
        }
        else
        {
            // Without a parent, the data must describe exactly this target and these anchors.
            if (!SameGuids(target, nodeSelectorAttributes))
            {
                Logger.Debug?.Write("Guids are different");
                return null;
            }

            // Only ancestry entries marked IsSelected are kept.
            targetAndAnchors.Add((target,
                new List<NodeSelectorAttributes>(nodeSelectorAttributes?.Target?.Ancestry.Where(t => t.IsSelected) ?? [])));

            // Zip pairs anchors with persisted anchors by position. SameGuids has already checked
            // that counts and Guid order agree.
            target.GetAnchors()
                .Zip(nodeSelectorAttributes?.Anchors?.Select(a => a.Ancestry.Where(t => t.IsSelected).ToList()) ?? [])
                .ForEach(t => targetAndAnchors.Add((t.First, t.Second)));
        }

        return targetAndAnchors;
    }

    private static bool SameGuids(ITarget target,
        TargetAnchorsNodeSelectorAttributes nodeSelectorAttributes)
    {
        // For example, a target with 2 anchors against 3 persisted anchors fails here. A missing
        // Anchors array counts as 0.
        if (target.GetAnchors().Count() != (nodeSelectorAttributes.Anchors?.Length ?? 0))
            return false;

        if (target.Guid != nodeSelectorAttributes.Target?.Guid)
            return false;

        // The Any guard covers the zero-anchor case, where Anchors may be null and SequenceEqual
        // on it would throw.
        if (target.GetAnchors().Any() &&
            !target.GetAnchors().Select(anchor => anchor.Guid)
                .SequenceEqual(nodeSelectorAttributes.Anchors.Select(a => a.Guid)))
            return false;

        return true;
    }

    private static List<NodeSelectorAttributes>? GetNodeSelectorAttributesByGuid(
        ITarget target,
        TargetAnchorsNodeSelectorAttributes nodeSelectorAttributes)
    {
        // The target's own Guid is checked first, then the first anchor with a matching Guid. Null
        // comes back when neither matches or the matched entry has no Ancestry.
        if (target.Guid == nodeSelectorAttributes.Target?.Guid)
            return nodeSelectorAttributes.Target.Ancestry?.ToList();

        var taTemp = nodeSelectorAttributes.Anchors?.FirstOrDefault(a => a.Guid == target.Guid);
        return taTemp
            ?.Ancestry?.ToList();
    }
}
