using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using Newtonsoft.Json;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Design.RecommendationHandlers;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.Implementation;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.Messages;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.MessageHandlers;
using Xunit;

namespace AutomationActivities.Tests.RecoveryPanel
{
    public class RecoveryPanelTests
    {
        [Fact]
        public async Task AFolderOfTheOpenProjectIsLoadedAndTheWebViewDrivesThePanel()
        {
            // A fresh folder under the temp path keeps runs from sharing files. It is deleted in
            // finally.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            var summary = new RecoverySummaryCollection
            {
                Id = "data-1",
                Information = new ExecutionInfo { ProjectId = "p1", JobId = "J1", FolderId = 7, OrchestratorUrl = "https://or.example/org/" },
                Metadata = { new MetadataPayload { Key = "uia_recovery_files", Data = { new() { RecoverySuccessful = true }, new(), new() } } },
            };
            File.WriteAllText(Path.Combine(folder, "recovery-data-summary.json"), JsonConvert.SerializeObject(summary, AnalysisJsonSerializerSettings.Settings));

            // GetSystemFileAssociationFunc is static, so it is reset in finally to leave other
            // tests unaffected.
            DefaultSystemBrowser.GetSystemFileAssociationFunc = _ => null;
            var browser = new Mock<IDriverBrowserService>();
            var telemetry = new Mock<IUIATelemetryService>();
            var loggers = new TaggedLoggerFactory(LogLevel.Off);
            var strategies = new RecommendationHandlerCollection(null, null);
            // The S1 factory returns null, yet S1 is still reported as applicable in the
            // configuration the panel sends.
            strategies.AddHandler("S1", _ => null);
            var messageHandlers = new RecoveryPanelMessageHandlers(null);
            messageHandlers.Register<OpenJobInOrchestrator>(_ => new OpenInOrchestratorMessageHandler(browser.Object, loggers));

            try
            {
                var panel = new RecoveryPanelImpl(null, loggers, new Lazy<UiPath.UIAutomationNext.Activities.Design.Services.Contracts.IWindowService>(() => null),
                    strategies, messageHandlers, null, telemetry.Object);
                // A summary whose ProjectId differs from the panel's loads nothing and returns
                // null.
                panel.SetProjectId("other");
                Assert.Null(await panel.LoadHealingFiles(folder));

                panel.SetProjectId("p1");
                var counts = await panel.LoadHealingFiles(folder);
                Assert.Equal(2, counts.FaultedIssuesCount);
                Assert.Equal(1, counts.HealedIssuesCount);
                // The loaded event carries the summary's Id and is tracked under this event name.
                telemetry.Verify(t => t.TrackEvent(It.Is<RecoveryDataLoadedEvent>(e => e.RecoveryDataId == "data-1"), "A4R.ActivityRecoveryLoaded"));

                var sent = new List<string>();
                // When the web view loads, the panel sends exactly one message, InitializePanel,
                // carrying the loaded folder and the strategies.
                panel.OnWebViewPanelLoaded(message =>
                {
                    sent.Add(message);
                    return Task.FromResult<string>(null);
                });
                var initialize = JsonConvert.DeserializeObject<dynamic>(Assert.Single(sent));
                Assert.Equal("InitializePanel", (string)initialize.type);
                Assert.Equal(folder, (string)initialize.data.path);
                Assert.Equal("S1", (string)initialize.data.strategyConfiguration[0].strategyId);
                Assert.True((bool)initialize.data.strategyConfiguration[0].applicable);

                // What the panel hands a web view message of that type to.
                await messageHandlers.GetHandler(typeof(OpenJobInOrchestrator)).Handle(summary, null, null, new OpenJobInOrchestrator(), null);
                // The job link is built from OrchestratorUrl, with JobId in the side panel path
                // and FolderId as fid: J1 and 7 here.
                browser.Verify(b => b.OpenBrowserAsync(It.Is<IOpenBrowserRequest>(r =>
                    r.Url == "https://or.example/org/jobs(sidepanel:sidepanel/jobs/J1/autopilot)?fid=7&isExpanded=true"), It.IsAny<CancellationToken>()));
            }
            finally
            {
                DefaultSystemBrowser.GetSystemFileAssociationFunc = null;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public async Task AFolderOfAnotherProjectLeavesTheLoadedSummaryInPlace()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var other = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(other);
            File.WriteAllText(Path.Combine(folder, "recovery-data-summary.json"), JsonConvert.SerializeObject(
                new RecoverySummaryCollection { Information = new ExecutionInfo { ProjectId = "p1", IsFromCodedWf = false } }, AnalysisJsonSerializerSettings.Settings));
            File.WriteAllText(Path.Combine(other, "recovery-data-summary.json"), JsonConvert.SerializeObject(
                new RecoverySummaryCollection { Information = new ExecutionInfo { ProjectId = "p2", IsFromCodedWf = true } }, AnalysisJsonSerializerSettings.Settings));
            var strategies = new RecommendationHandlerCollection(null, null);
            strategies.AddHandler("S1", _ => null);

            try
            {
                var panel = new RecoveryPanelImpl(null, new TaggedLoggerFactory(LogLevel.Off), new Lazy<UiPath.UIAutomationNext.Activities.Design.Services.Contracts.IWindowService>(() => null),
                    strategies, new RecoveryPanelMessageHandlers(null), null, new Mock<IUIATelemetryService>().Object);
                panel.SetProjectId("p1");
                Assert.NotNull(await panel.LoadHealingFiles(folder));
                // Loading another project's folder returns null and leaves the earlier folder
                // loaded, as the InitializePanel path below shows.
                Assert.Null(await panel.LoadHealingFiles(other));

                var sent = new List<string>();
                panel.OnWebViewPanelLoaded(message =>
                {
                    sent.Add(message);
                    return Task.FromResult<string>(null);
                });
                var initialize = JsonConvert.DeserializeObject<dynamic>(Assert.Single(sent));
                Assert.Equal(folder, (string)initialize.data.path);
                Assert.True((bool)initialize.data.strategyConfiguration[0].applicable);
            }
            finally
            {
                Directory.Delete(folder, true);
                Directory.Delete(other, true);
            }
        }
    }
}
