/*
 * Tries two ways, in order, to explain why an activity target no longer matches. The first is a
 * responsive search through the alternate find service; the second is a geometry check on the
 * earlier search result. Each way can be switched off by its own config flag. A responsive hit
 * becomes a TargetDetection with the found nodes, and a geometry hit becomes a
 * TargetNotFoundDetection holding a DTO of the original search. GenerateExceptionFromDetection
 * later turns these detections into a matching exception.
 */
using System.Runtime.InteropServices;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets.Base;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets;

[Guid("AA72E319-8F9D-455F-98F6-BAACA69487F4")]
internal class FindAlternativeResponsiveOrGeometricTargetStrategy : FindAlternativeTarget<FindAlternativeResponsiveOrGeometricTargetStrategyConfig>
{
    private readonly ITargetFindAlternateService _targetFindAlternateService;

    public FindAlternativeResponsiveOrGeometricTargetStrategy(
        IDriverAsyncService driverService,
        ISelectionSessionData selectionSessionData,
        ISelectorService selectorService,
        ITargetFindAlternateService targetFindAlternateService,
        IRuntimeAnalyzerConfigService configService,
        ITaggedLoggerFactory loggerFactory) : base(
        driverService,
        selectionSessionData,
        selectorService,
        configService,
        loggerFactory.Create<FindAlternativeResponsiveOrGeometricTargetStrategy>())
    {
        _targetFindAlternateService = targetFindAlternateService;
    }

    protected override async Task<AnalysisInformation?> DoAnalyzeAsync(
        ActivityRuntimeTargetContext runtimeData,
        CancellationToken token)
    {
        var newTarget = await FindResponsiveOrGeometric(runtimeData, token);

        if (newTarget == null)
        {
            Logger.Debug?.Write("No new target found");
            return null;
        }

        Logger.Debug?.Write("Found target successfully");

        // Any non-null result from either check becomes the single detection of this analysis.
        return new AnalysisInformation(this) { Detections = [newTarget] };
    }

    private async Task<DetectionBase?> FindResponsiveOrGeometric(
        ActivityRuntimeTargetContext runtimeData,
        CancellationToken token)
    {
        if (runtimeData.TargetInfo?.Target is not { } target)
        {
            Logger.Debug?.Write("No activity target or recovered one found");
            return null;
        }

        // When the target was recovered, the original search result is dropped, so the geometry
        // check will return null.
        var searchResult = runtimeData.TargetInfo.RecoveredTargetNode is not null
                               ? null
                               : runtimeData.TargetInfo.OriginalSearchResult;

        // The responsive check runs first, and a hit there means the geometry check is never
        // evaluated.
        var det = await CheckResponsiveTarget(runtimeData, token);
        if (det != null)
        {
            return det;
        }

        return GeometryChanged(searchResult, target);
    }

    private async Task<DetectionBase?> CheckResponsiveTarget(
        ActivityRuntimeTargetContext runtimeData,
        CancellationToken token)
    {
        if (!Config.ResponsiveTargetEnabled)
        {
            Logger.Debug?.Write("Responsive strategy is disabled");
            return null;
        }

        // Responsive search needs anchors; a missing target or a target without anchors returns
        // null before the service is called.
        if (runtimeData.TargetInfo?.Target is not { } target || !target.HasAnchors())
        {
            Logger.Debug?.Write("Target does not have anchors");
            return null;
        }

        var result = await _targetFindAlternateService.ResponsiveFind(runtimeData, token);

        if (result?.Target == null)
        {
            return null;
        }

        // The design position is updated before the found target goes into the detection, matching
        // the original-target strategy.
        result.UpdateTargetDesignPosition();

        var det = new TargetDetection
        {
            InferMethod = NewTargetInferMethod.Responsive,
            InferredTarget = result.Target.Target as ITargetAnchorable,
            NodeX = result.Target.UiNode,
            AnchorsNodes = result.Anchors?.Select(a => a.UiNode).ToArray(),
        };

        return det;
    }

    private DetectionBase? GeometryChanged(ISearchResult? searchResult, ITarget? target)
    {
        if (!Config.GeometryChangeEnabled)
        {
            Logger.Debug?.Write("Geometry strategy is disabled");
            return null;
        }

        // Geometry applies only when an earlier search exists, found no target, recorded step
        // matches, and the target has anchors. A null searchResult also fails the first pattern.
        if (searchResult is not { Target: null } || searchResult.SearchStepMatches is null || target is not { } || !target.HasAnchors())
        {
            Logger.Debug?.Write("No search target or no anchors");
            return null;
        }

        // Keeps matches scoring at least 0.9 and collects each matched target once. For example,
        // two 0.95 matches for one anchor yield a single key, so ToDictionary sees no duplicate
        // key.
        var map = searchResult.SearchStepMatches.Where(m => m.ElementMatch.Score >= .9).GroupBy(m => m.Target).Select(g => g.Key).ToDictionary(kv => kv, kv => kv);

        // The target and every anchor must each have had a strong match. Each element was then
        // found on its own, even though the combined search found no target.
        if (!target.GetTargetAndAnchors().All(map.ContainsKey))
        {
            return null;
        }

        // If the search result cannot be turned into a DTO, no detection is reported.
        var searchResultDto = searchResult.ToSearchResultDto(target);

        if (searchResultDto is null)
        {
            return null;
        }

        return new TargetNotFoundDetection
        {
            Reason = TargetNotFoundReason.Geometric,
            SearchResult = searchResultDto
        };
    }

    public override UiAutomationException? GenerateExceptionFromDetection(
        IEnumerable<DetectionBase> detections,
        Exception? initialException,
        CancellationToken token)
    {
        // The detections are materialized once because they are scanned twice below.
        var detectionsList = detections.ToList();

        // A responsive detection takes precedence: if both kinds are present, the responsive
        // exception is returned.
        if (detectionsList.OfType<TargetDetection>().Any(d => d.InferMethod == NewTargetInferMethod.Responsive))
        {
            return new TargetOrAnchorTargetChangedException(
                UiPath_UIAutomationNext.EnableResponsiveTargetException,
                initialException);
        }

        if (detectionsList.OfType<TargetNotFoundDetection>().Any(d => d.Reason == TargetNotFoundReason.Geometric))
        {
            return new UnexpectedAnchorPositionException(
                UiPath_UIAutomationNext.UnexpectedAnchorPositionException,
                initialException);
        }

        // Detections from neither check produce no exception from this strategy.
        return null;
    }
}
