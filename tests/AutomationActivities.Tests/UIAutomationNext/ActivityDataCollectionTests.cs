using UiPath.UIAutomationNext.Activities.Models;
using Xunit;

namespace AutomationActivities.Tests.UIAutomationNext
{
    public class ActivityDataCollectionTests
    {
        [Fact]
        public void VerifyingScopeInsideARunningSectionLeavesItsStopwatchRunning()
        {
            var data = new ActivityDataCollection();
            using (new ActivityDataCollectionScope(data))
            {
                // A verifying scope nested in a running one must leave the outer stopwatch
                // running. Only the outer scope's end stops it.
                using (new ActivityDataCollectionScope(data, verify: true))
                {
                }
                Assert.True(data.StopWatch.IsRunning);
            }
            Assert.False(data.StopWatch.IsRunning);
        }
    }
}
