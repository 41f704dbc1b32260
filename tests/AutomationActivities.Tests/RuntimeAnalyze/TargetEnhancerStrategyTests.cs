using System.Linq;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.TargetEnhancer;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.RuntimeAnalyze
{
    public class TargetEnhancerStrategyTests
    {
        [Fact]
        public async Task ARegexOfTheFailedSelectorThatStillMatchesIsKeptWithItsMatchingMode()
        {
            var failed = new SelectorTagModel("wnd");
            failed.AddRegexAttribute("title", @"Doc\d+");
            var matched = new SelectorTagModel("wnd");
            matched.AddAttribute("title", "Doc12");

            // The failed tag's pattern Doc\d+ still matches "Doc12", so the pattern is kept and
            // the strategy reports true.
            var kept = await new KeepRegexValuesFromOriginalIfWeCanStrategy().EnhanceStrategy(
                new EnhancementStrategyRequest { Request = null, MatchedSelectorLastTag = matched, FailedSelectorLastTag = failed });

            Assert.True(kept);
            // A prefixed attribute ("matching", "regex") comes first, and the title's value
            // becomes the pattern in place of "Doc12".
            Assert.Equal(new[] { ("matching", "regex"), ("", @"Doc\d+") },
                matched.Attributes.Select(a => (a.Prefix ?? "", a.Value)));
        }
    }
}
