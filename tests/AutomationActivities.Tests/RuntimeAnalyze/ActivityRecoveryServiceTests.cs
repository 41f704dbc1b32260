using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.RuntimeAnalyze
{
    public class ActivityRecoveryServiceTests
    {
        /// <summary>
        /// Builds one analysis holding a TargetDetection for each method, in the given order.
        /// </summary>
        private static Task<BestTargetDetection> BestOf(params NewTargetInferMethod[] methods)
        {
            var service = new ActivityRecoveryService(null, null, null, null, null, null, new TaggedLoggerFactory(LogLevel.Off));
            var result = new AnalysisResult { AnalysisInformation = [new AnalysisInformation(null) { Detections = methods.Select(m => (DetectionBase)new TargetDetection { InferMethod = m }).ToList() }] };
            return service.GetBestTargetDetection(null, result, new ActivityRuntimeTargetContext { TargetAppNode = null }, CancellationToken.None);
        }

        [Fact]
        public async Task TheOriginalTargetWinsOverTheResponsiveOneAndThatOverAVote()
        {
            // Original wins even when listed last, and Responsive beats FuzzySearch whatever the
            // order.
            Assert.Equal(NewTargetInferMethod.Original, (await BestOf(NewTargetInferMethod.Responsive, NewTargetInferMethod.FuzzySearch, NewTargetInferMethod.Original)).Target.InferMethod);
            Assert.Equal(NewTargetInferMethod.Responsive, (await BestOf(NewTargetInferMethod.FuzzySearch, NewTargetInferMethod.Responsive)).Target.InferMethod);
            // Two ComputerVision detections alone give no best target, and neither does an empty
            // list.
            Assert.Null(await BestOf(NewTargetInferMethod.ComputerVision, NewTargetInferMethod.ComputerVision));
            Assert.Null(await BestOf());
        }
    }
}
