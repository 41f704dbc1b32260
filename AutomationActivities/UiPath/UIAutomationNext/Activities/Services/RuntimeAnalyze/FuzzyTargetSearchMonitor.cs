/*
 * When a target is found, builds fresh selectors for every target or anchor that was matched by a
 * step other than the primary search. It writes each one as the fuzzy partial selector on a deep
 * copy of the target and records the copy's DTO in the runtime's collected data. Nothing is done
 * when the runtime context is set to continue on error. Each selector lookup is started before any
 * is awaited, and the results are applied one at a time in order. The not-found callback does
 * nothing.
 */
using System.Drawing;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.Core.Activities.Anchor2.Helpers;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class FuzzyTargetSearchMonitor : IActivityTargetFindMonitor
{
    private readonly IDriverAsyncService _driverAsyncService;

    public FuzzyTargetSearchMonitor(IDriverAsyncService driverAsyncService)
    {
        _driverAsyncService = driverAsyncService;
    }

    public async Task TargetFoundAsync(ActivityRuntimeContext runtimeData,
        ITargetAnchorable target,
        ISearchResult result,
        CancellationToken token)
    {
        if (runtimeData.RuntimeContext?.ContinueOnError ?? false)
        {
            return;
        }
        if (result.Target is null || target is null)
        {
            return;
        }
        // Keys are the matched targets, so ToDictionary throws if the same target object appears
        // twice; an empty result means only the primary step matched and there is nothing to
        // record.
        var attributes = result.GetMatchedTargetAndAnchors().Where(m => !m.IsPrimarySearchStep()).ToDictionary(kv => kv.Target, kv => kv.ElementMatch);
        if (attributes.Count == 0)
        {
            return;
        }

        // ToList forces every GetSelectorForNodeAsync call to start here, before the loop below
        // awaits any of them.
        var tasks = attributes.Select(m =>
        {
            var task = GetSelectorForNodeAsync(runtimeData.TargetAppNode, m.Value);
            return (m.Key, task);
        }).ToList();
        // Updates go to a deep copy so the caller's target is left untouched; the Zip pairs
        // originals with copies by position, which requires both GetTargetAndAnchors calls to list
        // items in the same order.
        var targetCopy = target.DeepCopy();
        var originalToCopyDict = target.GetTargetAndAnchors().Zip(targetCopy.GetTargetAndAnchors(),
               (original, copy) => (original, copy))
            .ToDictionary(kv => kv.original, kv => kv.copy);
        foreach (var (key, value) in tasks)
        {
            // Cancellation is checked before each await; if it is thrown, the copy is discarded
            // and nothing is added to the collected data.
            token.ThrowIfCancellationRequested();
            var newFuzzySelector = await value;
            // A null selector (no app node, no node at the position, or none returned by the
            // driver) leaves that item's fuzzy selector as copied.
            if (newFuzzySelector is not null
                && originalToCopyDict.TryGetValue(key, out var targetToUpdate))
            {
                targetToUpdate.FuzzyPartialSelector = newFuzzySelector;
            }
        }
        var dto = targetCopy.ToTargetDto();
        if (dto is null)
        {
            return;
        }
        runtimeData.CollectedData.TargetsWithNewSelectors.Add(dto);
    }

    public Task TargetNotFoundAsync(ActivityRuntimeContext runtimeData, ITargetAnchorable target, ISearchResult result, CancellationToken token)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Resolves the matched element to a UI node under the target application node and asks the
    /// driver for its selector; returns null when either step yields nothing.
    /// </summary>
    private async Task<string?> GetSelectorForNodeAsync(IUiNodeX? rootNode, IElementMatch elementMatch)
    {
        if (rootNode == null)
        {
            return null;
        }
        var node = await GetNodeFromRelativePositionAsync(rootNode, elementMatch);
        if (node == null)
        {
            return null;
        }
        var selector = await _driverAsyncService.GetSelectorSafeAsync(node);
        return selector;
    }

    private async Task<IUiNodeX?> GetNodeFromRelativePositionAsync(IUiNodeX rootNode, IElementMatch elementMatch)
    {
        // A match that already carries a node is used as is, and no position lookup is made.
        if (elementMatch is IUiNodeElementMatch uiNodeElement)
            return uiNodeElement.Node;

        // Otherwise the node is taken from the point returned by Center() on the matched region,
        // passed as X and Y relative to the root node.
        var positionRect = elementMatch.Region;
        var cursorPosition = positionRect.Center();

        return await _driverAsyncService.FromRelativePositionAsync(
            rootNode, cursorPosition.X, cursorPosition.Y);
    }
}
