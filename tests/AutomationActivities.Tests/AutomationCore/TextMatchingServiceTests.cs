using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class TextMatchingServiceTests
    {
        [Fact]
        public async Task AnEqualTextMatchesPerfectlyElseTheMostAlikeByItsSimilarityAndNoneWithoutCandidates()
        {
            // The semantic matcher throws if it is ever asked, so these matches must be settled
            // without it.
            var service = new TextMatchingService(new Lazy<ITextItemMatchingService>(() => throw new InvalidOperationException("no semantic match asked")));

            var perfect = await service.Match(new TextMatchRequest { Needle = "Save", Haystack = new List<string> { "Cancel", "Save" } }, CancellationToken.None);
            // Ignoring case, "Submt" is one edit away from the six-letter "SUBMIT", giving a score
            // of 5/6.
            var fuzzy = await service.Match(new TextMatchRequest { Needle = "Submt", Haystack = new List<string> { "Cancel", "SUBMIT" } }, CancellationToken.None);
            // No haystack gives an invalid result rather than a throw.
            var none = await service.Match(new TextMatchRequest { Needle = "Save" }, CancellationToken.None);

            Assert.Equal(("Save", TextMatchType.PerfectMatch, 1d), (perfect.Text, perfect.MatchType, perfect.Score));
            Assert.Equal(("SUBMIT", TextMatchType.Fuzzy), (fuzzy.Text, fuzzy.MatchType));
            Assert.Equal(5d / 6, fuzzy.Score, 6);
            Assert.False(none.IsValid());
        }
    }
}
