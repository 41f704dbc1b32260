/*
 * Looks for a different UI element to stand in for an activity target by asking the
 * alternate-target service for strict close matches. The caller's runtime context is passed
 * straight to StrictCloseMatchesFind, with no copy and no check for a missing target. A hit
 * becomes one TargetDetection marked StrictCloseMatch. That detection carries the found node, any
 * anchor nodes and the raw search result. It also holds a list of matches built from the result
 * through the driver service.
 */
using System.Runtime.InteropServices;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets.Base;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets;

[Guid("05D8BFA4-6898-46AD-89F5-9EBBC7E1E58A")]
internal class FindAlternativeStrictSelectorTargetStrategy
    : FindAlternativeTarget<FindAlternativeStrictSelectorTargetStrategyConfig>
{
    /// <summary>
    /// Runs the strict close-match search that gives this strategy its result.
    /// </summary>
    private readonly ITargetFindAlternateService _targetFindAlternateService;

    public FindAlternativeStrictSelectorTargetStrategy(
        IDriverAsyncService driverService,
        ISelectionSessionData selectionSessionData,
        ISelectorService selectorService,
        ITargetFindAlternateService targetFindAlternateService,
        IRuntimeAnalyzerConfigService configService,
        ITaggedLoggerFactory loggerFactory
    )
        : base(driverService, selectionSessionData, selectorService, configService, loggerFactory.Create<FindAlternativeStrictSelectorTargetStrategy>())
    {
        _targetFindAlternateService = targetFindAlternateService;
    }

    protected override async Task<AnalysisInformation?> DoAnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CancellationToken token)
    {
        var result = await _targetFindAlternateService.StrictCloseMatchesFind(runtimeData, token);
        // A null result or a result without a target means nothing was found, and the analysis
        // returns null.
        if (result?.Target == null)
        {
            Logger.Debug?.Write("No new target found");
            return null;
        }
        Logger.Debug?.Write("Found target successfully");

        return new AnalysisInformation(this)
        {
            Detections = new List<DetectionBase>
            {
                new TargetDetection
                {
                    InferMethod = NewTargetInferMethod.StrictCloseMatch,
                    NodeX = result.Target.UiNode,
                    AnchorsNodes = result.Anchors?.Select(a => a.UiNode).ToArray(),
                    SearchResult = result,
                    Matches = await result.ToTargetSearchResultDtoAsync(DriverAsyncService)
                }
            }
        };
    }
}
