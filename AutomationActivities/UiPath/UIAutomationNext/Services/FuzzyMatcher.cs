using UiPath.Shared.Text;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// A value matches when it is at least as alike to the pattern as the fuzzy level asks, e.g.
    /// "Submit" against "Submt" at level 0.8.
    /// </summary>
    internal class FuzzyMatcher : IMatcher
    {
        public bool Matches(string pattern, string value, bool caseSensitive = true, double fuzzyLevel = 0)
        {
            pattern ??= string.Empty;
            value ??= string.Empty;
            if (!caseSensitive)
            {
                pattern = pattern.ToLowerInvariant();
                value = value.ToLowerInvariant();
            }

            return PercentageLevenshtein.CalculateSimilarity(pattern, value, fuzzyLevel) >= fuzzyLevel;
        }
    }
}
