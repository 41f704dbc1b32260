/*
 * Recovers a missing UI target by running a fuzzy search through the injected finder and turning
 * any hit into a target detection. DoAnalyzeAsync takes the target from the context returned by
 * WithCopiedTarget, adds a fuzzy selector to it, then runs one of two searches. If the last tag of
 * the fuzzy partial selector has a configured text attribute, those attributes are kept out of
 * fuzzification. Otherwise that exclusion is cleared before searching. FoundTarget packages a hit
 * as AnalysisInformation, and GenerateExceptionFromDetection turns fuzzy-search detections into a
 * target-changed exception.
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
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets
{
    [Guid("C7958FBB-9B3D-4CD9-B7A0-FA063989B1F1")]
    internal class FindAlternativeFuzzyTargetStrategy : FindAlternativeTarget<FindAlternativeFuzzyTargetStrategyConfig>
    {
        /// <summary>
        /// Finder used by both search paths in DoAnalyzeAsync.
        /// </summary>
        private readonly IFuzzyTargetFinder _fuzzyTargetFinder;

        public FindAlternativeFuzzyTargetStrategy(
            IDriverAsyncService driverService,
            IFuzzyTargetFinder fuzzyTargetFinder,
            ISelectorService selectorService,
            IRuntimeAnalyzerConfigService configService,
            ITaggedLoggerFactory loggerFactory,
            ISelectionSessionData selectionSessionData
        )
            : base(
                driverService,
                selectionSessionData,
                selectorService,
                configService,
                loggerFactory.Create<FindAlternativeFuzzyTargetStrategy>()
            ) => _fuzzyTargetFinder = fuzzyTargetFinder;

        protected override async Task<AnalysisInformation> DoAnalyzeAsync(
            ActivityRuntimeTargetContext runtimeContext,
            CancellationToken token
        )
        {
            runtimeContext = runtimeContext.WithCopiedTarget();

            // A null TargetInfo or a null Target ends the analysis with null, so no detection is
            // reported.
            if (runtimeContext.TargetInfo?.Target is not { } target)
            {
                Logger.Debug?.Write("No activity target or recovered one found");
                return null;
            }

            AddFuzzySelectorToOriginalTarget(target);

            // Approximate matching is on, and the configured text attributes are listed as not to
            // be fuzzified, so their values stay exact in the first search path.
            var fuzzyOptions = new FuzzyOptions { EnableApproximateMatches = true, DisableFuzzifyAttributes = Config.TextAttributes };

            var fuzzyTargetParameters = new FuzzyTargetFinderParameters(fuzzyOptions, null, null);

            // If the selector fails to parse, the text-attribute path is skipped and the search
            // with every attribute fuzzified runs instead.
            var success = SelectorService.TryCreate(target.FuzzyPartialSelector, out var parsed);
            if (success && parsed.Tags.LastOrDefault()?.Attributes.Any(attr => Config.TextAttributes.Contains(attr.Name)) == true)
            {
                // When this path finds nothing, null is returned at once, with no fallback to the
                // fully fuzzified search.
                return await FindNewTarget(runtimeContext, fuzzyTargetParameters, token) is { } foundByRelaxingConstraint
                    ? await FoundTarget(foundByRelaxingConstraint)
                    : null;
            }

            // Clearing the exclusion lets every attribute, text included, be fuzzified in this
            // search.
            fuzzyTargetParameters.FuzzyOptions.DisableFuzzifyAttributes = null;

            // The finder is called directly here, and FoundTarget itself returns null when the
            // result has no target node.
            return await _fuzzyTargetFinder.FindNewTarget(runtimeContext, fuzzyTargetParameters, token) is { } foundDuringAppChange
                ? await FoundTarget(foundDuringAppChange)
                : null;
        }

        /// <summary>
        /// Returns null when the search result has no target node. Otherwise it returns one
        /// TargetDetection carrying the infer method, the recovered node, the anchor nodes (null
        /// when there are no anchors) and matches converted through the driver service.
        /// </summary>
        private async Task<AnalysisInformation> FoundTarget((NewTargetInferMethod, ISearchResult) result)
        {
            var (method, searchResult) = result;
            if (searchResult.Target?.UiNode is not { } recoveredNode)
            {
                Logger.Debug?.Write("No new target found");
                return null;
            }

            Logger.Debug?.Write("Found target successfully");

            var matches = await searchResult.ToTargetSearchResultDtoAsync(DriverAsyncService);
            var detections = new List<DetectionBase>
            {
                new TargetDetection
                {
                    InferMethod = method,
                    NodeX = recoveredNode,
                    AnchorsNodes = searchResult.Anchors?.Select(a => a.UiNode).ToArray(),
                    Matches = matches,
                    SearchResult = searchResult
                }
            };

            return new AnalysisInformation(this) { Detections = detections };
        }

        /// <summary>
        /// Passes the finder's tuple on only when it holds a target node. A null result and a hit
        /// without a node both log and return null.
        /// </summary>
        private async Task<(NewTargetInferMethod, ISearchResult)?> FindNewTarget(
            ActivityRuntimeTargetContext runtimeContext,
            FuzzyTargetFinderParameters fuzzyTargetParameters,
            CancellationToken token
        )
        {
            var result = await _fuzzyTargetFinder.FindNewTarget(runtimeContext, fuzzyTargetParameters, token);
            if (result?.Item2?.Target?.UiNode != null)
            {
                return result.Value;
            }

            Logger.Debug?.Write("No new target found");
            return null;
        }

        /// <summary>
        /// Only a TargetDetection whose infer method is FuzzySearch produces a
        /// TargetOrAnchorTargetChangedException wrapping the initial exception. Any other set of
        /// detections yields null.
        /// </summary>
        public override UiAutomationException GenerateExceptionFromDetection(
            IEnumerable<DetectionBase> detections,
            Exception initialException,
            CancellationToken token
        ) =>
            detections.OfType<TargetDetection>().Any(d => d.InferMethod is NewTargetInferMethod.FuzzySearch)
                ? new TargetOrAnchorTargetChangedException(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.TargetOrAnchorsAttributesChanged, initialException)
                : null;

        /// <summary>
        /// Always reports this strategy as valid when the node is ambiguous.
        /// </summary>
        protected override bool IsValidForNodeAmbiguous() => true;
    }
}
