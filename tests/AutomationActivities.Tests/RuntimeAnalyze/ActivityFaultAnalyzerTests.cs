using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.RuntimeAnalyze
{
    public class ActivityFaultAnalyzerTests
    {
        /// <summary>
        /// An analyzer that always detects the given kind of cause and explains it by its own exception.
        /// </summary>
        private class Detecting : IFaultAnalyzer
        {
            private readonly Func<DetectionBase> _detection;

            public Detecting(Func<DetectionBase> detection) => _detection = detection;

            public int Runs { get; private set; }

            public UiAutomationException Exception { get; } = new UiAutomationException("cause");

            public Task<AnalysisInformation> AnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CollectDataSettings settings, CancellationToken token)
            {
                Runs++;
                return Task.FromResult(new AnalysisInformation(this) { Detections = { _detection() } });
            }

            /// <summary>
            /// Yields the analyzer's own exception only when it is given detections, so a test can
            /// tell which analysis explained the failure.
            /// </summary>
            public UiAutomationException GenerateExceptionFromDetection(IEnumerable<DetectionBase> detectionBase, Exception initialException, CancellationToken token) =>
                detectionBase.Any() ? Exception : null;
        }

        /// <summary>
        /// Always detects a TargetDetection. The alternative-target interface is what lets
        /// CollectAlternativeTargetsData run it.
        /// </summary>
        private class AlternativeTarget : Detecting, IFaultAnalyzerAlternativeTarget
        {
            public AlternativeTarget() : base(() => new TargetDetection())
            {
            }
        }

        /// <summary>
        /// Each pair becomes its own one-analyzer collection, and collections run in registration
        /// order.
        /// </summary>
        private static ActivityFaultAnalyzer Create(params (IFaultAnalyzer Analyzer, ActivityFaultAnalyzerCollectionFlags Flags)[] collections)
        {
            var registry = new ActivityFaultAnalyzersRegistry();
            foreach (var (analyzer, flags) in collections)
            {
                registry.Register(() => new ActivityFaultAnalyzerCollection(new TaggedLoggerFactory(), flags) { analyzer });
            }

            return new ActivityFaultAnalyzer(null, null, null, registry, null);
        }

        /// <summary>
        /// CollectData keeps this TimeoutException as result.Exception.
        /// </summary>
        private static ActivityRuntimeTargetContext Context() => new ActivityRuntimeTargetContext { TargetAppNode = null, ActivityException = new TimeoutException() };

        [Fact]
        public async Task CollectionsRunInOrderAndTheFirstCauseExplainsTheFailure()
        {
            var popup = new Detecting(() => new PopupDetection());
            var alternative = new AlternativeTarget();
            var minimized = new Detecting(() => new ApplicationIsMinimizedDetection());
            var analyzer = Create((popup, ActivityFaultAnalyzerCollectionFlags.None),
                (alternative, ActivityFaultAnalyzerCollectionFlags.SkipWhenPopupDetected),
                (minimized, ActivityFaultAnalyzerCollectionFlags.None));

            // Alternative targets are asked for, yet that collection is skipped because the first
            // one detected a popup.
            var result = await analyzer.CollectData(Context(), false, new CollectDataSettings { CollectAlternativeTargets = true }, CancellationToken.None);

            // Collections do not stop at a finding: minimized still runs after popup found a
            // cause.
            Assert.Equal(new IFaultAnalyzer[] { popup, minimized }, result.AnalysisInformation.Select(a => a.SourceStrategy));
            // The skipped collection neither runs its analyzer nor adds a statistics entry, hence
            // a count of two.
            Assert.Equal(0, alternative.Runs);
            Assert.Equal(2, result.AnalyzersStatistics.Count);
            Assert.IsType<TimeoutException>(result.Exception);
            // Both analyses could explain the failure, but the first one in order, popup, supplies
            // the exception.
            Assert.Same(popup.Exception, analyzer.GenerateException(result, new RecoveryInfo(), CancellationToken.None));
        }

        [Fact]
        public async Task AlternativeTargetsAreAddedToAnEarlierAnalysis()
        {
            var alternative = new AlternativeTarget();
            var minimized = new Detecting(() => new ApplicationIsMinimizedDetection());
            var analyzer = Create((minimized, ActivityFaultAnalyzerCollectionFlags.None),
                (alternative, ActivityFaultAnalyzerCollectionFlags.SkipWhenPopupDetected));
            // The earlier result already holds minimized's analysis, so that analyzer is not run
            // again.
            var earlier = new AnalysisResult { AnalysisInformation = [new AnalysisInformation(minimized)] };

            var result = await analyzer.CollectAlternativeTargetsData(Context(), earlier, new CollectDataSettings(), CancellationToken.None);

            // Only the alternative-target analysis is appended after the earlier one. With no
            // popup detected, SkipWhenPopupDetected does not apply.
            Assert.Equal(new IFaultAnalyzer[] { minimized, alternative }, result.AnalysisInformation.Select(a => a.SourceStrategy));
            Assert.Equal(0, minimized.Runs);
        }
    }
}
