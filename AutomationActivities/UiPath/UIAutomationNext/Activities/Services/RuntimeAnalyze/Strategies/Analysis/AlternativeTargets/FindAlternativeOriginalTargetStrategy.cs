/*
 * Re-runs the target search for an activity and reports any element it finds as an analysis
 * detection. DoAnalyzeAsync first stops for recovered targets and for contexts flagged to skip
 * this strategy, then calls SearchTarget. SearchTarget keeps querying the target find service
 * until it returns a target or a 30-second budget runs out. A found result has its design position
 * updated and is wrapped in a TargetDetection with the target node and its anchor nodes.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets.Base;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets;

[Guid("275B367D-12D9-4E08-B82D-B9306387E316")]
internal class FindAlternativeOriginalTargetStrategy : FindAlternativeTarget<FindAlternativeOriginalTargetStrategyConfig>
{
    private readonly ITargetFindService _targetFindService;

    public FindAlternativeOriginalTargetStrategy(
        IDriverAsyncService driverService,
        ISelectionSessionData selectionSessionData,
        ISelectorService selectorService,
        ITargetFindService targetFindService,
        IRuntimeAnalyzerConfigService configService,
        ITaggedLoggerFactory loggerFactory) : base(
        driverService, selectionSessionData, selectorService, configService, loggerFactory.Create<FindAlternativeOriginalTargetStrategy>())
    {
        _targetFindService = targetFindService;
    }

    protected override bool RequiresTargetApp => false;

    /// <summary>
    /// Every target is accepted here; the checks that stop the analysis are in DoAnalyzeAsync and
    /// SearchTarget.
    /// </summary>
    protected override bool IsValidTargetForAnalysis(ITargetAnchorable target) => true;

    protected override async Task<AnalysisInformation?> DoAnalyzeAsync(ActivityRuntimeTargetContext runtimeContext, CancellationToken token)
    {
        // A recovered target node ends the analysis with no detection, before any search is made.
        if (runtimeContext.TargetInfo?.RecoveredTargetNode is not null)
        {
            Logger.Debug?.Write("Skipping analysis for recovered target");
            return null;
        }

        // A null TargetInfo gives false here, so only an explicit flag skips the search;
        // SearchTarget then deals with a missing target.
        if (runtimeContext.TargetInfo?.SkipOriginalTargetStrategy ?? false)
        {
            Logger.Debug?.Write("Skipping analysis");
            return null;
        }

        // Null means the budget ran out, or there was no runtime data or target to search with.
        var result = await SearchTarget(runtimeContext, token);
        if (result?.Target == null)
        {
            Logger.Debug?.Write("No new target found");
            return null;
        }

        Logger.Debug?.Write("Found original target successfully");

        result.UpdateTargetDesignPosition();

        return new AnalysisInformation(this)
        {
            Detections =
            [
                new TargetDetection()
                {
                    // InferMethod is Original when the earlier search already had a target and
                    // Fuzzy otherwise. TargetInfo cannot be null here, because SearchTarget only
                    // returns a result when TargetInfo.Target exists.
                    InferredTarget = result.Target.Target as ITargetAnchorable,
                    InferMethod = runtimeContext.TargetInfo.OriginalSearchResult?.Target != null
                                      ? NewTargetInferMethod.Original
                                      : NewTargetInferMethod.Fuzzy,
                    NodeX = result.Target.UiNode,
                    AnchorsNodes = result.Anchors?.Select(a => a.UiNode).ToArray(),
                    ExtraWaitTimeout = 30000,
                }
            ]
        };
    }

    private async Task<ISearchResult?> SearchTarget(ActivityRuntimeTargetContext runtimeContext, CancellationToken token)
    {
        // Without application runtime data no find request can be built, so no search is
        // attempted.
        if (runtimeContext.ApplicationRuntimeData == null)
        {
            return null;
        }

        if (runtimeContext.TargetInfo?.Target is not { } target)
        {
            Logger.Debug?.Write("No activity target found");
            return null;
        }

        // One stopwatch spans every retry, so all FindAsync calls share a single 30-second budget
        // instead of restarting it on each attempt.
        var sw = Stopwatch.StartNew();

        ISearchResult? result;

        int searchIteration;

        do
        {
            // Elapsed time in whole seconds, truncated. After 12.4 s this is 12, so the next
            // request gets Timeout 18 and asks only for what remains of the 30.
            searchIteration = (int)(sw.ElapsedMilliseconds / 1000);

            // Once 30 whole seconds have passed the loop gives up with null, which DoAnalyzeAsync
            // reports as no new target.
            if (searchIteration >= 30)
            {
                return null;
            }

            // Anchor search is requested only when the target defines anchors. Minimized windows
            // are included, and closest-match logging is off for these repeated attempts.
            var request = new TargetFindRequest
            {
                Target = target,
                Timeout = 30 - searchIteration,
                IsAnchorSearchRequired = target.GetAnchors().Any(),
                WaitPrimaryUntilTimeout = false,
                ApplicationRuntimeData = runtimeContext.ApplicationRuntimeData,
                EnableMinimizedWindows = true,
                LogSelectorClosestMatches = false,
            };

            // A result without a Target sends the loop round again with a smaller Timeout.
            result = await _targetFindService.FindAsync(request, token);
        }
        while (result?.Target is null);

        return result;
    }
}
