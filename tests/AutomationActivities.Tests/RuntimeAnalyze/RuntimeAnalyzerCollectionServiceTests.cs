using System.Threading;
using System.Threading.Tasks;
using Moq;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.RuntimeAnalyze
{
    public class RuntimeAnalyzerCollectionServiceTests
    {
        [Fact]
        public async Task CollectedDataGoesToTheDumpsAndOnlyWhenForcedToOrchestrator()
        {
            var config = new Mock<IRuntimeAnalyzerConfigService>();
            config.Setup(c => c.GetAIRobotConfig()).ReturnsAsync(new AiRobotConfiguration());
            var files = new Mock<IFileSystemService>();
            // Writing would succeed, so the later Never check shows that no local file is written
            // when not forced.
            files.Setup(f => f.TryWriteAllText(It.IsAny<string>(), It.IsAny<string>())).Returns(true);
            var dumps = new Mock<IRuntimeDataCollectionService>();
            var orchestrator = new Mock<IOrchestratorNotificationService>();
            var upload = new Mock<IRuntimeAIRDataCollectionUploadService>();
            var telemetry = new Mock<IUIATelemetryService>();
            var service = new RuntimeAnalyzerCollectionService(files.Object, config.Object, dumps.Object, orchestrator.Object, telemetry.Object, upload.Object,
                new TaggedLoggerFactory(LogLevel.Off), null, new RuntimeAnalysisRobotLogGenerator(config.Object));
            // Empty collected data holds no recovery, so its telemetry reports RecoveryType None.
            var data = new ActivityRuntimeCollectedData();

            await service.SendAsync(data, false, CancellationToken.None);

            // The dump is named after the data Id and its JSON contains that Id.
            dumps.Verify(d => d.SendAIRExceptionAsync(data.Id + ".json", It.Is<string>(j => j.Contains(data.Id)), It.IsAny<CancellationToken>()), Times.Once);
            telemetry.Verify(t => t.TrackEvent(It.Is<RuntimeAnalysisRobotLog>(l => l.RecoveryType == RuntimeAnalysisRobotRecoveryType.None), A4RTelemetryEvents.RecoveryEvent), Times.Once);
            // Without forcing, Orchestrator is not notified.
            orchestrator.Verify(o => o.NotifyRecovery(It.IsAny<ActivityRuntimeCollectedData>(), It.IsAny<CancellationToken>()), Times.Never);
            files.Verify(f => f.TryWriteAllText(It.IsAny<string>(), It.IsAny<string>()), Times.Never);

            // Forcing notifies Orchestrator with this same data and uploads a file whose name ends
            // in the data Id and ".json".
            await service.SendAsync(data, true, CancellationToken.None);

            orchestrator.Verify(o => o.NotifyRecovery(data, It.IsAny<CancellationToken>()), Times.Once);
            upload.Verify(u => u.UploadFileAsync(It.Is<string>(p => p.EndsWith(data.Id + ".json")), It.IsAny<CancellationToken>()), Times.Once);
        }
    }
}
