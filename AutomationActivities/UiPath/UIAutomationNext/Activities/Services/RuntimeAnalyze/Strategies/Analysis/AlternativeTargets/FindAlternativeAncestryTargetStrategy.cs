/*
 * Runtime analysis step that looks for a replacement UI target through the fuzzy target finder
 * when an activity's target cannot be found as recorded. DoAnalyzeAsync prepares the target
 * context, asks the finder for a new target and, on success, wraps the found node, its anchors and
 * its matches in a single TargetDetection tagged with the infer method the finder reports.
 * GenerateExceptionFromDetection later reads those detections and turns an ancestry-based one into
 * a target-changed exception.
 */
using System;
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
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets
{
    [Guid("DC5BE90D-622B-4C2A-92FF-164959AC3CA1")]
    internal class FindAlternativeAncestryTargetStrategy : FindAlternativeTarget<FindAlternativeAncestryTargetStrategyConfig>
    {
        /// <summary>
        /// Does the actual search in DoAnalyzeAsync; the finder, not this class, decides which
        /// infer method produced the result.
        /// </summary>
        private readonly IFuzzyTargetFinder _fuzzyTargetFinder;

        public FindAlternativeAncestryTargetStrategy(IDriverAsyncService driverService, IFuzzyTargetFinder fuzzyTargetFinder, ISelectorService selectorService, IRuntimeAnalyzerConfigService configService, ITaggedLoggerFactory loggerFactory, ISelectionSessionData selectionSessionData)
            : base(driverService, selectionSessionData, selectorService, configService, loggerFactory.Create<FindAlternativeAncestryTargetStrategy>())
        {
            _fuzzyTargetFinder = fuzzyTargetFinder;
        }

        /// <summary>
        /// Set of infer methods that count as this strategy's own, used by
        /// GenerateExceptionFromDetection to recognise its detections.
        /// </summary>
        private static IEnumerable<NewTargetInferMethod> GetNewTargetMethods()
        {
            yield return NewTargetInferMethod.AncestrySearch;
            yield return NewTargetInferMethod.AncestryFuzzySearch;
            yield return NewTargetInferMethod.AncestryFuzzyTextSearch;
        }

        protected override async Task<AnalysisInformation> DoAnalyzeAsync(ActivityRuntimeTargetContext runtimeContext, CancellationToken token)
        {
            // The reassigned context is used by every later step, including the finder call.
            runtimeContext = runtimeContext.WithCopiedTarget();

            // Without a target there is nothing to search from, so the analysis yields null
            // instead of a detection.
            if (runtimeContext.TargetInfo?.Target is not { } initialTarget)
            {
                Logger.Debug?.Write("No activity target or recovered one found");
                return null;
            }

            // Runs before the search so that the finder sees the target after this base step.
            AddFuzzySelectorToOriginalTarget(initialTarget);

            var searchTarget = await _fuzzyTargetFinder.FindNewTarget(runtimeContext, null, token);

            var searchResult = searchTarget?.Item2;
            // A result that has no UI node counts the same as no result, because the detection
            // needs the node as NodeX.
            if (searchResult?.Target?.UiNode is null)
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
                        // Item1 carries the infer method chosen by the finder, so the detection
                        // may name any of the methods the finder reports, not only those listed in
                        // GetNewTargetMethods.
                        InferMethod = searchTarget.Value.Item1,
                        NodeX = searchResult.Target.UiNode,
                        AnchorsNodes = searchResult.Anchors?
                            .Select(a => a.UiNode)
                            .ToArray(),
                        Matches = await searchResult.ToTargetSearchResultDtoAsync(DriverAsyncService),
                        SearchResult = searchResult
                    }
                }
            };
        }

        public override UiAutomationException GenerateExceptionFromDetection(IEnumerable<DetectionBase> detections, Exception initialException, CancellationToken token)
        {
            // A detection whose InferMethod is null, or is a method outside the three ancestry
            // methods (for example ComputerVision), does not count; if no detection qualifies the
            // method returns null.
            if (detections.OfType<TargetDetection>().Any(d => d.InferMethod.HasValue && GetNewTargetMethods().Contains(d.InferMethod.Value)))
                return new TargetOrAnchorTargetChangedException(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.TargetOrAnchorsAttributesChanged, initialException);
            return null;
        }
    }
}
