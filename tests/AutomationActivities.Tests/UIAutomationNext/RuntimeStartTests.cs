using System;
using System.Activities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath;
using UiPath.Activities.Api.Base;
using UiPath.Activities.Contracts;
using UiPath.Activities.RuntimeGovernance;
using UiPath.Robot.Activities.Api;
using UiPath.SAP;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.UIAutomationNext
{
    /// <summary>
    /// The activity monitor's start as the robot's first UI activity runs it, with the robot's
    /// context: its executor runtime (SAP integration on), workflow runtime and governance service.
    /// </summary>
    public class RuntimeStartTests
    {
        private class SapRunTime : ISapIntegrationApiRunTime
        {
            public string OrganizationId => Guid.Empty.ToString();
            public string TenantKey => Guid.Empty.ToString();
            public Guid JobId => Guid.Empty;
            public string ProcessName => "Invoices";
            public string ProjectId => "project";
            public string ProcessKey => "key";
            public string JobInitiatedBy => "Orchestrator.Job";
            public string SapLogEndpointUrl => "http://localhost/sap-logs/";
            public Task<string> GetSapLogAccessToken(bool isRefreshToken) => Task.FromResult("token");
        }

        private class Executor : IExecutorRuntime
        {
            public UiPath.Activities.Api.Base.IAccessProvider AccessProvider => null;
            public IRunningJobInformation RunningJobInformation => null;
            public IActivitiesSettingsReader Settings => null;
            public IProfilingCollector ProfilingCollector => null;
            public ISapIntegrationApiRunTime SapIntegration { get; } = new SapRunTime();
            public bool HasFeature(string featureName) => false;
            public void LogMessage(LogMessage message) { }
        }

        private class Workflow : IWorkflowRuntime
        {
            public Workflow() => OrchestratorSettings.GetHeaders()["X-UIPATH-RobotKey"] = "robot-7";
            public OrchestratorSettings OrchestratorSettings { get; } = new OrchestratorSettings();
            public RobotSettings RobotSettings => null;
            public StudioSettings StudioSettings => null;
            public CrossWorkflowProperties CrossWorkflowProperties => null;
            public bool HasFeature(string featureName) => false;
            public void Log(LogMessage message, Guid workflowInstanceId) { }
            public void AddExecutorCompletedCallback(Func<ExecutorCompletedCallbackParameters, Task> callback) { }
        }

        private class Governance : IGovernanceService
        {
            public Task<IRule> GetRule(string ruleId) => Task.FromResult<IRule>(null);
            public void Faulted(IRule rule, string ruleId, string activityName, string message, string recommendation) { }
        }

        /// <summary>The robot's context of a UI activity; settings keep their defaults.</summary>
        private class RobotContext : IActivityContextWrapper
        {
            private readonly object[] _extensions = { new Executor(), new Workflow() };
            public Guid WorkflowInstanceId { get; } = Guid.NewGuid();
            public string ActivityInstanceId => "1.1";
            public T GetExtension<T>() where T : class => Array.Find(_extensions, e => e is T) as T;
            public IGovernanceService GetGovernanceService() => new Governance();
            public T GetSettingOrDefault<T>(string settingKey, T defaultValue) => defaultValue;
            public void LoadProjectSettings(IRuntimeProjectSettingsService service) { }
            public void ApplyPropertySettings(object activity) { }
            public object GetContextItem(bool checkAppCard = true) => null;
            public IReadOnlyDictionary<string, object> GetProperties() => new Dictionary<string, object>();
            public T Get<T>(InArgument<T> argument) => default;
            public T Get<T>(InOutArgument<T> argument) => default;
            public void Set<T>(InArgument<T> argument, T value) { }
            public IHealingAgentGovernanceService GetHealingAgentGovernanceService() => null;
            public UiPath.Shared.Orchestrator.IAccessProvider CreateAccessProvider() => null;
            public object FindDataContextProperty(string propertyName, bool ignoreCase) => null;
            public object GetCrossWorkflowProperty(string propertyName) => null;
            public void UpdatePersistHandle(Variable<NoPersistHandle> handleVariable, bool enter) { }
            public ILogger CreateRobotLogger(Lazy<IRuntimeLoggerFactory> service) => null;
            public ILogger CreateRuntimeProxyLogger(Lazy<IRuntimeLoggerFactory> service) => null;
        }

        private class Activity : IRuntimeDataCollectionContext
        {
            public string ActivityInstanceId => "4.2";
            public string ActivityName => "NClick";
            public string ActivityDisplayName => "Click OK";
            public int DelayBefore => 0;
            public int DelayAfter => 0;
            public int Timeout => 30000;
            public bool ContinueOnError => false;
            public NHealingAgentBehavior HealingAgentBehavior => default;
            public IUiNodeX InputNode => null;
            public bool IsInputUiElementUsed => false;
            public string ScopeIdentifier => null;
            public IUiNodeX ScopeNode => null;
            public ITargetAnchorable Target => null;
        }

        private static IRuntimeActivityMonitorService StartedMonitor()
        {
            var monitor = RuntimeServiceResolver.Get<IRuntimeActivityMonitorService>();
            monitor.Initialize(new RobotContext());
            return monitor;
        }

        [Fact]
        public void TheMonitorsStartRunsToItsEndWithTheRobotsSapIntegrationGovernanceAndHeaders()
        {
            StartedMonitor();

            Assert.True(RuntimeServiceResolver.Get<ISAPIntegrationService>().IsEnabled);
            Assert.NotNull(((StandInUiSystem)AutomationDriver.System).SapSdk);
            Assert.True(RuntimeServiceResolver.Get<IRuntimeUIAutomationClientService>().IsInitialized);
            Assert.True(RuntimeServiceResolver.Get<IRuntimeGovernanceService>().IsSupported);
            var semanticClient = (IHttpClientDefaultHeaders)RuntimeServiceResolver.Get<IHttpClientFactory>().Get(HttpClientOptions.Semantic);
            Assert.Equal(new[] { "robot-7" }, semanticClient.DefaultRequestHeaders.GetValues("X-UIPATH-RobotKey"));
        }

        [Fact]
        public async Task TheTestingServiceHearsAnActivitysStartAndEnd()
        {
            var monitor = StartedMonitor();
            var testing = (UIAutomationTestingService)RuntimeServiceResolver.Get<IRuntimeTestingIntegrationService>().TestingService;

            monitor.ActivityStart(new Activity(), null);
            Assert.Contains(testing.StartedActivities, a => a.ActivityInstanceId == "4.2" && a.ActivityDisplayName == "Click OK");
            Assert.False(testing.EndedActivities.ContainsKey("4.2"));

            await monitor.ActivityEndAsync("4.2", CancellationToken.None);
            Assert.True(testing.EndedActivities.TryGetValue("4.2", out var fault) && fault == null);
        }
    }
}
