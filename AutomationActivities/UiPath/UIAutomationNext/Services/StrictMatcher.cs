using UiPath.Shared.Text;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The whole value must equal the pattern, where '*' stands for any run of characters and '?'
    /// for one, as in selector attributes. The fuzzy level is not used.
    /// </summary>
    internal class StrictMatcher : IMatcher
    {
        public bool Matches(string pattern, string value, bool caseSensitive = true, double fuzzyLevel = 0) =>
            TextMatcher.IsWildcardMatch(pattern ?? string.Empty, value ?? string.Empty, !caseSensitive, false);
    }
}
