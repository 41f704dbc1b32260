using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Xunit;

namespace AutomationActivities.Tests.UIAutomationNext
{
    /// <summary>
    /// The testing integration as the activity monitor hands it the activities' starts and ends (the
    /// monitor itself names the workflow runtime's ActivityContext, which does not load under Mono).
    /// </summary>
    public class TestingIntegrationTests
    {
        /// <summary>
        /// Only the instance id and display name are checked. Every other member keeps a default.
        /// </summary>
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

        [Fact]
        public async Task TheTestingServiceHearsAnActivitysStartAndEnd()
        {
            // The cast fails unless the resolved integration wraps a UIAutomationTestingService.
            var integration = RuntimeServiceResolver.Get<IRuntimeTestingIntegrationService>();
            var testing = (UIAutomationTestingService)integration.TestingService;
            Assert.True(integration.IsEnabled);

            integration.ActivityStart(new Activity(), null);
            Assert.Contains(testing.StartedActivities, a => a.ActivityInstanceId == "4.2" && a.ActivityDisplayName == "Click OK");
            // A start alone records no end.
            Assert.False(testing.EndedActivities.ContainsKey("4.2"));

            await integration.ActivityEndAsync("4.2", CancellationToken.None);
            // A null entry for the id means the activity ended without a fault.
            Assert.True(testing.EndedActivities.TryGetValue("4.2", out var fault) && fault == null);
        }
    }
}
