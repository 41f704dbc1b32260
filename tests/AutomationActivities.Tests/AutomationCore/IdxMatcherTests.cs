using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class IdxMatcherTests
    {
        [Fact]
        public void OnlyAWildcardOrTheSameIndexMatches()
        {
            var matcher = new IdxMatcher();
            // Only a whole "*" is a wildcard. "2*" is compared as plain text, so it does not match
            // "21".
            Assert.True(matcher.Matches("*", "7"));
            Assert.True(matcher.Matches("2", "2"));
            Assert.False(matcher.Matches("2", "3"));
            Assert.False(matcher.Matches("2*", "21"));
        }
    }
}
