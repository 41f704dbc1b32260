using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class SelectorMatcherTests
    {
        [Fact]
        public void StrictMatchingTakesWildcardsAndCase()
        {
            var matcher = new StrictMatcher();
            // "*" matches any run of characters and "?" matches one character. The whole value
            // must match, so "Save" misses "Save as". Case counts unless caseSensitive is false.
            Assert.True(matcher.Matches("Save*", "Save as"));
            Assert.True(matcher.Matches("S?ve", "Sove"));
            Assert.False(matcher.Matches("Save", "Save as"));
            Assert.False(matcher.Matches("save", "Save"));
            Assert.True(matcher.Matches("save", "Save", caseSensitive: false));
            // A dot is a literal character, not "any character".
            Assert.True(matcher.Matches("a.b", "a.b"));
            Assert.False(matcher.Matches("a.b", "axb"));
        }

        [Fact]
        public void RegexMatchingFindsThePatternAndRejectsABadOne()
        {
            var matcher = new RegexMatcher();
            // The pattern may match anywhere in the value.
            Assert.True(matcher.Matches(@"\d+ items", "Total: 12 items"));
            // A pattern that does not parse gives no match instead of throwing.
            Assert.False(matcher.Matches("[unclosed", "[unclosed"));
        }

        [Fact]
        public void FuzzyMatchingHoldsTheValueToTheLevel()
        {
            var matcher = new FuzzyMatcher();
            // "Submt" is one deletion away from "Submit", which is within 0.8. A level of 1 needs
            // equal text, and case counts unless it is switched off.
            Assert.True(matcher.Matches("Submit", "Submt", fuzzyLevel: 0.8));
            Assert.False(matcher.Matches("Submit", "Cancel", fuzzyLevel: 0.5));
            Assert.True(matcher.Matches("SUBMIT", "submit", caseSensitive: false, fuzzyLevel: 1));
            Assert.False(matcher.Matches("SUBMIT", "submit", fuzzyLevel: 1));
        }
    }
}
