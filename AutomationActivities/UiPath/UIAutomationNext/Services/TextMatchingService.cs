using System.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Text;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// A candidate equal to the text matches perfectly; else, when asked, the semantic matcher
    /// picks the candidate of the same meaning; else, when asked, the candidate most alike in
    /// spelling matches, scored by its similarity.
    /// </summary>
    internal class TextMatchingService : ITextMatchingService
    {
        private readonly Lazy<ITextItemMatchingService> _semanticMatcher;

        public TextMatchingService(Lazy<ITextItemMatchingService> semanticMatcher)
        {
            _semanticMatcher = semanticMatcher;
        }

        public async Task<TextMatchResult> Match(TextMatchRequest request, CancellationToken token)
        {
            // A null list and null entries are dropped, so a null needle never matches perfectly.
            // The exact match is checked before anything else.
            var haystack = request.Haystack?.Where(text => text != null).ToList() ?? new List<string>();
            if (haystack.Contains(request.Needle))
            {
                return new TextMatchResult { Text = request.Needle, MatchType = TextMatchType.PerfectMatch, Score = 1 };
            }

            // An empty list returns an empty result without calling the semantic matcher.
            if (haystack.Count == 0)
            {
                return new TextMatchResult();
            }

            if (request.TextMatchMethod.HasFlag(TextMatchMethods.Semantic))
            {
                var meaning = await _semanticMatcher.Value.TryGetSemanticMatchAsync(new ValueMatchingRequest { Value = request.Needle, Options = haystack.ToArray() }, token);
                // The semantic answer counts only when it is one of the options; otherwise the
                // fuzzy match is tried.
                if (meaning != null && haystack.Contains(meaning))
                {
                    return new TextMatchResult { Text = meaning, MatchType = TextMatchType.Semantic, Score = 1 };
                }
            }

            if (request.TextMatchMethod.HasFlag(TextMatchMethods.Fuzzy))
            {
                // Both sides are lowercased, so case is ignored.
                var needle = request.Needle?.ToLowerInvariant();
                // First is safe because the list is not empty. On equal scores, the earliest text
                // wins because the sort keeps order.
                var best = haystack.Select(text => new TextMatchResult { Text = text, MatchType = TextMatchType.Fuzzy, Score = PercentageLevenshtein.CalculateSimilarity(needle, text.ToLowerInvariant(), 0) })
                    .OrderByDescending(match => match.Score).First();
                // A similarity of 0 counts as no match.
                if (best.Score > 0)
                {
                    return best;
                }
            }

            return new TextMatchResult();
        }
    }
}
