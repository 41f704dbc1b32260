using System;
using System.Collections.Generic;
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
    public class ActivityFaultAnalyzerCollectionTests
    {
        /// <summary>
        /// An analyzer that finds one detection, finds nothing, or fails; it counts its runs.
        /// </summary>
        private class Analyzer : IFaultAnalyzer
        {
            /// <summary>
            /// Null makes AnalyzeAsync throw, true returns one popup detection, and false returns a
            /// null result.
            /// </summary>
            private readonly bool? _finds;

            public Analyzer(bool? finds) => _finds = finds;

            public int Runs { get; private set; }

            public Task<AnalysisInformation> AnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CollectDataSettings settings, CancellationToken token)
            {
                Runs++;
                if (_finds == null)
                {
                    throw new InvalidOperationException("analyzer failed");
                }

                return Task.FromResult(_finds.Value ? new AnalysisInformation(this) { Detections = { new PopupDetection() } } : null);
            }

            public UiAutomationException GenerateExceptionFromDetection(IEnumerable<DetectionBase> detectionBase, Exception initialException, CancellationToken token) => null;
        }

        /// <summary>
        /// Differs from Analyzer only in its type name, which the second test's stopping set names
        /// in lower case.
        /// </summary>
        private class StoppingAnalyzer : Analyzer
        {
            public StoppingAnalyzer() : base(true)
            {
            }
        }

        [Fact]
        public async Task AnalyzersRunInOrderPastFailuresUntilOneFindsACause()
        {
            var failing = new Analyzer(null);
            var empty = new Analyzer(false);
            var finding = new Analyzer(true);
            var later = new Analyzer(true);
            // The order of the initializer is the order in which the analyzers run.
            var collection = new ActivityFaultAnalyzerCollection(new TaggedLoggerFactory()) { failing, empty, finding, later };

            var result = await collection.AnalyzeAsync(new ActivityRuntimeTargetContext { TargetAppNode = null }, CollectDataSettings.DefaultFaultSettings, CancellationToken.None);

            var information = Assert.Single(result.AnalysisInformation);
            Assert.Same(finding, information.SourceStrategy);
            Assert.Same(information, Assert.Single(information.Detections).Parent);
            // The run ends at the first analyzer with a detection, so the later one never runs
            // even though it would also find one.
            Assert.Equal(0, later.Runs);
            // One statistics entry per analyzer that ran, so three here. A thrown exception is
            // kept in its entry and does not end the run.
            Assert.Equal(3, result.Statistics.Count);
            Assert.NotNull(result.Statistics[0].Exception);
            Assert.Equal(new[] { 0, 0, 1 }, new[] { result.Statistics[0].DetectionsCount, result.Statistics[1].DetectionsCount, result.Statistics[2].DetectionsCount });
        }

        [Fact]
        public async Task ExecuteAllGoesOnPastFindingsUntilAStoppingAnalyzer()
        {
            var first = new Analyzer(true);
            var stopping = new StoppingAnalyzer();
            var later = new Analyzer(true);
            // With ExecuteAll a finding does not end the run. The named stopping analyzer ends it
            // after its own result is kept, which gives two results.
            var collection = new ActivityFaultAnalyzerCollection(new TaggedLoggerFactory(), ActivityFaultAnalyzerCollectionFlags.ExecuteAll,
                new HashSet<string> { "stoppinganalyzer" }) { first, stopping, later };

            var result = await collection.AnalyzeAsync(new ActivityRuntimeTargetContext { TargetAppNode = null }, CollectDataSettings.DefaultFaultSettings, CancellationToken.None);

            Assert.Equal(2, result.AnalysisInformation.Count);
            Assert.Equal(0, later.Runs);
        }
    }
}
