/*
 * Looks for a different UI element to stand in for an activity target that could not be found,
 * using a semantic search. DoAnalyzeAsync works on the context returned by WithCopiedTarget and
 * stops early when that context holds no target. It then calls AddFuzzySelectorToOriginalTarget
 * and passes the same context to SemanticFind. A match is wrapped in one TargetDetection marked
 * Semantic. GenerateExceptionFromDetection later turns such a detection back into a
 * target-or-anchor-changed exception.
 */
using System.Runtime.InteropServices;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets.Base;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets;

[Guid("17295EE3-D9C9-4618-81DB-995EDE25DA36")]
internal class FindAlternativeSemanticTargetStrategy
    : FindAlternativeTarget<FindAlternativeSemanticTargetStrategyConfig>
{
    /// <summary>
    /// Runs the semantic search that gives this strategy its result.
    /// </summary>
    private readonly ITargetFindAlternateService _targetFindAlternateService;

    public FindAlternativeSemanticTargetStrategy(
        IDriverAsyncService driverService,
        ISelectionSessionData selectionSessionData,
        ISelectorService selectorService,
        ITargetFindAlternateService targetFindAlternateService,
        IRuntimeAnalyzerConfigService configService,
        ITaggedLoggerFactory loggerFactory
    )
        : base(driverService, selectionSessionData, selectorService, configService, loggerFactory.Create<FindAlternativeSemanticTargetStrategy>())
    {
        _targetFindAlternateService = targetFindAlternateService;
    }

    protected override async Task<AnalysisInformation?> DoAnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CancellationToken token)
    {
        // Every later step, including the fuzzy selector change and SemanticFind, uses the context
        // returned here rather than the caller's argument.
        runtimeData = runtimeData.WithCopiedTarget();
        var initialTarget = runtimeData.TargetInfo?.Target;
        if (initialTarget == null)
        {
            Logger.Debug?.Write("No activity target or recovered one found");
            return null;
        }

        // This must run before SemanticFind, because the search receives the same runtimeData
        // whose target is initialTarget.
        AddFuzzySelectorToOriginalTarget(initialTarget);

        var result = await _targetFindAlternateService.SemanticFind(runtimeData, token);
        // A null result and a result without a target both end the analysis with null, so no
        // detection is reported.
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
                    InferMethod = NewTargetInferMethod.Semantic,
                    NodeX = result.Target.UiNode,
                    AnchorsNodes = result.Anchors?.Select(a => a.UiNode).ToArray(),
                    SearchResult = result
                }
            }
        };
    }

    public override UiAutomationException? GenerateExceptionFromDetection(IEnumerable<DetectionBase> detections, Exception? initialException, CancellationToken token)
    {
        // One Semantic detection among the given ones is enough to build the exception. Detections
        // from other infer methods, or an empty sequence, give null.
        if (detections.OfType<TargetDetection>().Any(d => d.InferMethod == NewTargetInferMethod.Semantic))
        {
            return new TargetOrAnchorTargetChangedException(UiPath_UIAutomationNext.UnexpectedAnchorPositionException, initialException);
        }

        return null;
    }
}
