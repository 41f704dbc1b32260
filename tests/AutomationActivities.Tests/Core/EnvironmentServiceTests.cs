using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Core
{
    public class EnvironmentServiceTests
    {
        [Fact]
        public void AVariableSetIsReadBackAndAnUnsetOneIsNotFound()
        {
            var service = new EnvironmentService();

            Assert.True(service.TrySet("CORE_TEST_BROWSER", "Edge"));
            Assert.True(service.TryGet("CORE_TEST_BROWSER", out var value));
            Assert.Equal("Edge", value);

            // Setting null removes the variable, so it is no longer found.
            Assert.True(service.TrySet("CORE_TEST_BROWSER", null));
            Assert.False(service.TryGet("CORE_TEST_BROWSER", out _));
            // A name that contains '=' cannot be an environment variable name, so TrySet reports
            // false instead of throwing.
            Assert.False(service.TrySet("A=B", "x"));
        }
    }
}
