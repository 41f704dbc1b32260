using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.RuntimeAnalyze
{
    public class RuntimeAnalysisRobotLogTests
    {
        /// <summary>
        /// An analyzer known by the id of the HTML popup strategy, that finds a popup.
        /// </summary>
        [Guid(StrategyIdentifiers.BrowserHtmlPopup)]
        private class HtmlPopup : IFaultAnalyzer
        {
            public Task<AnalysisInformation> AnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CollectDataSettings settings, CancellationToken token) =>
                Task.FromResult(new AnalysisInformation(this) { Detections = { new PopupDetection() } });

            public UiAutomationException GenerateExceptionFromDetection(IEnumerable<DetectionBase> detectionBase, Exception initialException, CancellationToken token) => null;
        }

        /// <summary>
        /// An analyzer known by the id of the fuzzy target strategy, that finds the target elsewhere.
        /// </summary>
        [Guid(StrategyIdentifiers.FuzzyTargetStrategy)]
        private class FuzzyTarget : IFaultAnalyzerAlternativeTarget
        {
            public Task<AnalysisInformation> AnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CollectDataSettings settings, CancellationToken token) =>
                Task.FromResult(new AnalysisInformation(this) { Detections = { new TargetDetection() } });

            public UiAutomationException GenerateExceptionFromDetection(IEnumerable<DetectionBase> detectionBase, Exception initialException, CancellationToken token) => null;
        }

        [Fact]
        public async Task TheSummaryTellsEachRecoveryByTheStrategyThatDetectedIt()
        {
            var registry = new ActivityFaultAnalyzersRegistry();
            registry.Register(new TaggedLoggerFactory(LogLevel.Off), () => new HtmlPopup());
            registry.Register(new TaggedLoggerFactory(LogLevel.Off), () => new FuzzyTarget());
            // The popup finding does not stop the run, so both detections are present for the
            // recovery below.
            var analysis = await new ActivityFaultAnalyzer(null, null, null, registry, null)
                .CollectData(new ActivityRuntimeTargetContext { TargetAppNode = null }, false, CollectDataSettings.DefaultFaultSettings, CancellationToken.None);
            var detections = analysis.AnalysisInformation.SelectMany(a => a.Detections).ToList();
            // The recovered target is tied to its detection by the detection's Id.
            var recovery = new RecoveryInfo { RecoveredTarget = new RecoveredTarget { DetectionId = detections.OfType<TargetDetection>().Single().Id } };
            // The popups are marked as recovered outside the target recovery.
            recovery.SetRecoveredExternally(detections.OfType<PopupDetection>());

            var logs = new RuntimeAnalysisRobotLogGenerator(null).GetSummaryLog(new ActivityRuntimeCollectedData
            {
                AnalysisResult = [analysis],
                RecoveryInfo = [recovery]
            });

            // One summary entry per recovery, popups first and then the target, each typed from
            // its detecting strategy.
            Assert.Equal(new[] { RuntimeAnalysisRobotRecoveryType.Popups, RuntimeAnalysisRobotRecoveryType.Target }, logs.Select(l => l.RecoveryType).ToArray());
        }
    }
}
