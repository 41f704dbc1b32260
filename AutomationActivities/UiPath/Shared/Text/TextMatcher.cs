using System.Text;
using System.Text.RegularExpressions;

namespace UiPath.Shared.Text
{
    /// <summary>
    /// Matches text against a wildcard pattern, where '*' stands for any run of characters and '?'
    /// for any one character; the whole text must match.
    /// </summary>
    internal static class TextMatcher
    {
        public static bool IsWildcardMatch(string pattern, string text) => IsWildcardMatch(pattern, text, true, true);

        /// <param name="ignoreCase">Whether letters match whatever their case.</param>
        /// <param name="trim">Whether white space around the pattern and the text is left out.</param>
        public static bool IsWildcardMatch(string pattern, string text, bool ignoreCase, bool trim)
        {
            if (pattern is null || text is null)
            {
                return pattern is null && text is null;
            }

            if (trim)
            {
                pattern = pattern.Trim();
                text = text.Trim();
            }

            var expression = new StringBuilder("^");
            foreach (var c in pattern)
            {
                expression.Append(c switch
                {
                    '*' => ".*",
                    '?' => ".",
                    _ => Regex.Escape(c.ToString())
                });
            }

            expression.Append('$');
            var options = RegexOptions.Singleline | (ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
            return Regex.IsMatch(text, expression.ToString(), options);
        }

        /// <summary>
        /// Line breaks written as "\r\n" or "\r" become "\n".
        /// </summary>
        public static string NormalizeNewLines(string text) => text?.Replace("\r\n", "\n").Replace('\r', '\n');
    }
}
