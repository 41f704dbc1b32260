using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class TextItemMatchingTests
    {
        private readonly TextItemMatchingService _service = new TextItemMatchingService(null, new TaggedLoggerFactory(LogLevel.Off));

        [Fact]
        public async Task AnOptionIsFoundIgnoringCaseAndSurroundingSpaces()
        {
            // The value is trimmed and compared ignoring case.
            var match = await _service.GetSemanticMatchAsync(new ValueMatchingRequest { Value = " FRANCE ", Options = new[] { "Romania", "France" } }, CancellationToken.None);

            Assert.Equal("France", match);
        }

        [Fact]
        public async Task TheExactOptionWinsOverOneThatDiffersOnlyInCase()
        {
            // When two options are equal ignoring case, the one equal with case wins, even though
            // it comes second.
            var match = await _service.GetSemanticMatchAsync(new ValueMatchingRequest { Value = "france", Options = new[] { "France", "france" } }, CancellationToken.None);

            Assert.Equal("france", match);
        }

        [Fact]
        public async Task NoOptionMatchesWhenSemanticMatchingIsOff()
        {
            // With semantic matching off, a value with no textual match gives null rather than a
            // nearest guess.
            var match = await _service.GetSemanticMatchAsync(
                new ValueMatchingRequest { Value = "Deutschland", Options = new[] { "Romania", "Germany" }, IsSemanticValueMatchingEnabled = false },
                CancellationToken.None);

            Assert.Null(match);
        }
    }
}
