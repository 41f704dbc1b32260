using System;
using System.Text.RegularExpressions;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The pattern is a regular expression found anywhere in the value; a pattern that is not a
    /// valid expression matches nothing. The fuzzy level is not used.
    /// </summary>
    internal class RegexMatcher : IMatcher
    {
        public bool Matches(string pattern, string value, bool caseSensitive = true, double fuzzyLevel = 0)
        {
            try
            {
                return Regex.IsMatch(value ?? string.Empty, pattern ?? string.Empty, caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
