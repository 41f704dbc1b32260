using System.Text.RegularExpressions;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The whole value must equal the pattern, where '*' stands for any run of characters and '?'
    /// for one, as in selector attributes. The fuzzy level is not used.
    /// </summary>
    internal class StrictMatcher : IMatcher
    {
        public bool Matches(string pattern, string value, bool caseSensitive = true, double fuzzyLevel = 0)
        {
            var expression = "^" + Regex.Escape(pattern ?? string.Empty).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return Regex.IsMatch(value ?? string.Empty, expression, (caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase) | RegexOptions.Singleline);
        }
    }
}
