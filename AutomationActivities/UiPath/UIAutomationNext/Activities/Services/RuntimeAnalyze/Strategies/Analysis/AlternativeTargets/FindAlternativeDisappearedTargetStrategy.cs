/*
 * Tries to recover a UI target that has disappeared by taking whatever element now sits where the
 * old target was. It runs only when the activity failed with InvalidNodeException or
 * NodeNotFoundException and its type maps to a recorded action. It gets the old region from the
 * target's design-time rectangle, then the recovered node's position, then the original match
 * region. It asks the driver for the element under that region's center in the target app. The
 * candidate is accepted only if its app-relative rectangle passes the overlap check and, when
 * selectors are enabled, its last selector tag matches the original's.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets.Base;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.Core.Activities.Anchor2.Helpers;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets;

[Guid("0F602E27-0BB3-4577-B42F-35B9CF9944C5")]
internal class FindAlternativeDisappearedTargetStrategy : FindAlternativeTarget<FindAlternativeDisappearedTargetStrategyConfig>
{
    /// <summary>
    /// Ratio passed to the Anchor2 Overlaps check that compares the old region with the candidate's
    /// region.
    /// </summary>
    private const double PercentageOverlapThreshold = 0.7;

    private readonly IDriverAsyncService _driverAsyncService;

    public FindAlternativeDisappearedTargetStrategy(IDriverAsyncService driverAsyncService, ISelectionSessionData selectionSessionData, ISelectorService selectorService, IRuntimeAnalyzerConfigService configService, ITaggedLoggerFactory loggerFactory)
        : base(driverAsyncService, selectionSessionData, selectorService, configService, loggerFactory.Create<FindAlternativeDisappearedTargetStrategy>())
    {
        // A local copy of the same driver service given to the base, used here for position
        // lookups, hit-testing and selector reads.
        _driverAsyncService = driverAsyncService;
    }

    protected override async Task<AnalysisInformation?> DoAnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CancellationToken token)
    {
        // Any other failure, including no exception at all, makes the strategy return null so
        // other strategies can try.
        if (!IsValidStateForReselection(runtimeData))
        {
            Logger.Debug?.Write($"Invalid state for reselection. Ex is: {runtimeData.ActivityException?.GetType().Name}");
            return null;
        }

        var targetNode = runtimeData.TargetInfo?.RecoveredTargetNode;
        // The anchorable target is used only when a recovered node exists; otherwise it stays null
        // and the region comes from the fallbacks.
        var target = targetNode is not null ? runtimeData.TargetInfo?.Target as ITargetAnchorable : null;

        // The design-time rectangle takes precedence, so the driver is queried only when the
        // target has none.
        Rectangle? recoveredTargetRegion = target?.DesignTimeRectangle ?? await _driverAsyncService.GetPositionAsync(targetNode!, token);
        // If every source is missing, the result is Rectangle.Empty, which the check below turns
        // into a null result.
        Rectangle targetRegion = recoveredTargetRegion ?? runtimeData.TargetInfo?.OriginalSearchResult?.Target?.ElementMatch?.Region ?? Rectangle.Empty;
        Logger.Debug?.Write($"Target position: {targetRegion}");
        Logger.Debug?.Write($"Recovered target position: {recoveredTargetRegion}");
        if (targetRegion.IsEmpty)
        {
            Logger.Debug?.Write("Target region is empty");
            return null;
        }

        var selectionActivityType = runtimeData.ActivityType.ToSelectionActivityType();
        // Only recorded actions are re-indicated; every other selection activity type stops here.
        if (!IsValidActivityTypeForReselection(selectionActivityType))
        {
            Logger.Debug?.Write("Activity type is not valid for reselection");
            return null;
        }

        var center = targetRegion.Center();
        // The point is resolved relative to the target app node, with the element purpose derived
        // from the activity type.
        var newTargetNode = await _driverAsyncService.FromRelativePositionAsync(runtimeData.TargetAppNode, center.X, center.Y, selectionActivityType.GetElementPurpose());
        if (newTargetNode is null)
        {
            Logger.Debug?.Write("Could not get new target below original");
            return null;
        }

        // The candidate's position is taken without the mouse offset so it can be compared with
        // the stored region.
        var newTargetRegion = await _driverAsyncService.GetPositionAsync(newTargetNode, includeMouseOffset: false, includeSimulateClickLocationOffset: true);
        if (newTargetRegion is null)
        {
            Logger.Debug?.Write("Could not get new target position");
            return null;
        }

        var targetAppRegion = await _driverAsyncService.GetPositionAsync(runtimeData.TargetAppNode, includeMouseOffset: false, includeSimulateClickLocationOffset: true);
        if (targetAppRegion is null)
        {
            Logger.Debug?.Write("Could not get new target app position");
            return null;
        }

        Logger.Debug?.Write($"newTargetRegion: {newTargetRegion}");
        Logger.Debug?.Write($"targetAppRegion: {targetAppRegion}");
        // Rectangle is a struct, so the offset is applied to a copy that is then written back.
        // Example: a candidate at (350,260) in an app whose top-left is (300,200) becomes (50,60)
        // in app coordinates.
        Rectangle adjustedTargetRegion = newTargetRegion.Value;
        adjustedTargetRegion.Offset(-targetAppRegion.Value.Left, -targetAppRegion.Value.Top);
        newTargetRegion = adjustedTargetRegion;
        if (!UiPath.Core.Activities.Anchor2.Helpers.RectangleExtensions.Overlaps(targetRegion, newTargetRegion.Value, PercentageOverlapThreshold))
        {
            Logger.Debug?.Write($"Target region {targetRegion} does not overlap new target region {newTargetRegion.Value}");
            return null;
        }

        // If the recovered node gave no target, the original search result's target is used for
        // the tag comparison.
        target ??= runtimeData.TargetInfo?.OriginalSearchResult?.Target?.Target as ITargetAnchorable;
        if (!await IsSameSubsystemTag(target, newTargetNode))
        {
            Logger.Debug?.Write("New target does not have the same tag as the original target");
            return null;
        }

        Logger.Debug?.Write($"Found target successfully {newTargetRegion} (offset by target app {targetAppRegion.Value.Left}, {targetAppRegion.Value.Top})");
        return new AnalysisInformation(this)
        {
            Detections = new List<DetectionBase>
            {
                new TargetDetection
                {
                    NodeX = newTargetNode,
                    InferMethod = NewTargetInferMethod.ReIndicateTarget
                }
            }
        };
    }

    /// <summary>
    /// Returns false when either side is null or a selector cannot be parsed. Returns true without
    /// comparing when neither the full nor the fuzzy selector step is enabled. Otherwise it
    /// compares the last tag of each selector, ignoring case.
    /// </summary>
    private async Task<bool> IsSameSubsystemTag(ITarget? target, IUiNodeX? newTargetNode)
    {
        if (target == null || newTargetNode == null)
        {
            return false;
        }

        if (!target.IsEnabled(TargetSearchSteps.FullSelector | TargetSearchSteps.FuzzySelector))
        {
            return true;
        }

        var newTargetNodeSelector = await _driverAsyncService.GetSelectorSafeAsync(newTargetNode);
        if (!SelectorService.TryCreate(newTargetNodeSelector, out var newTargetNodeSelectorModel))
        {
            return false;
        }

        var newTargetLastTag = newTargetNodeSelectorModel.Tags.LastOrDefault()?.Tag ?? string.Empty;
        // When both steps are enabled, the full selector wins over the fuzzy one.
        var targetSelector = target.IsEnabled(TargetSearchSteps.FullSelector) ? target.FullSelector : target.FuzzySelector;
        if (!SelectorService.TryCreate(targetSelector, out var targetSelectorModel))
        {
            return false;
        }

        var targetLastTag = targetSelectorModel.Tags.LastOrDefault()?.Tag ?? string.Empty;
        var areTagsEqual = newTargetLastTag.Equals(targetLastTag, StringComparison.InvariantCultureIgnoreCase);
        Logger.Debug?.Write($"newTargetLastTag: {newTargetLastTag} | targetLastTag: {targetLastTag} | areTagsEqual: {areTagsEqual}");
        return areTagsEqual;
    }

    /// <summary>
    /// A null context yields false through the null-conditional access.
    /// </summary>
    private static bool IsValidStateForReselection(ActivityRuntimeTargetContext context) => context?.ActivityException is InvalidNodeException or NodeNotFoundException;

    private static bool IsValidActivityTypeForReselection(SelectionActivityType activityType) => activityType == SelectionActivityType.RecordedAction;
}
