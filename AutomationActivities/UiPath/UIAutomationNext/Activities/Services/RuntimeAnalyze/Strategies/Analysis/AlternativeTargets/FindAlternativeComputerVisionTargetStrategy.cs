/*
 * Runtime analysis step that tries to locate an activity's target by computer vision when the
 * recorded target is not found. DoAnalyzeAsync follows the same steps as the other
 * alternative-target strategies: it prepares the context, runs the computer-vision search and
 * reports at most one TargetDetection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets.Base;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets
{
    [Guid("4893EDCC-524F-46EA-980E-1517AA16167A")]
    internal class FindAlternativeComputerVisionTargetStrategy : FindAlternativeTarget<FindAlternativeComputerVisionTargetStrategyConfig>
    {
        private readonly ITargetFindAlternateService _targetFindAlternateService;

        public FindAlternativeComputerVisionTargetStrategy(IDriverAsyncService driverService, ISelectionSessionData selectionSessionData, ISelectorService selectorService, ITargetFindAlternateService targetFindAlternateService, IRuntimeAnalyzerConfigService configService, ITaggedLoggerFactory loggerFactory)
            : base(driverService, selectionSessionData, selectorService, configService, loggerFactory.Create<FindAlternativeComputerVisionTargetStrategy>())
        {
            _targetFindAlternateService = targetFindAlternateService;
        }

        /// <summary>
        /// Returns null when there is no target to start from or the search finds nothing;
        /// otherwise it returns one detection whose infer method is always ComputerVision.
        /// </summary>
        protected override async Task<AnalysisInformation> DoAnalyzeAsync(ActivityRuntimeTargetContext runtimeContext, CancellationToken token)
        {
            // The reassigned context is used by every later step, including the computer-vision
            // search.
            runtimeContext = runtimeContext.WithCopiedTarget();

            if(runtimeContext.TargetInfo?.Target is not { } initialTarget)
            {
                Logger.Debug?.Write("No activity target or recovered one found");
                return null;
            }

            // Applied before the search, in the same order as the ancestry strategy.
            AddFuzzySelectorToOriginalTarget(initialTarget);

            var searchResult = await _targetFindAlternateService.ComputerVisionFindAsync(runtimeContext, token);

            // Only a missing Target stops the analysis; the detection takes Target.UiNode as it
            // is, without checking it.
            if (searchResult?.Target == null)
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
                        // The method is fixed here because the computer-vision service does not
                        // report one; unlike the ancestry strategy, no Matches are filled in.
                        InferMethod = NewTargetInferMethod.ComputerVision,
                        NodeX = searchResult.Target.UiNode,
                        AnchorsNodes = searchResult.Anchors?.Select(a => a.UiNode).ToArray(),
                        SearchResult = searchResult
                    }
                }
            };
        }
    }
}
