/*
 * Matcher that accepts the pattern "*" or an exact ordinal match; the case and fuzzy arguments are
 * unused.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
    internal class IdxMatcher : IMatcher
    {
        public bool Matches(string pattern, string value, bool caseSensitive = true, double fuzzyLevel = 0)
        {
            // For example, the pattern "*" matches any value, while the pattern "2" matches only
            // "2" and not "02".
            if (pattern == "*") return true;
            return pattern == value;
        }
    }
}
