using System.Text.RegularExpressions;

namespace UiPath;

internal static class StringExtensions
{
    public static bool IsNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

    /// <summary>
    /// The text cut to at most <paramref name="maxLength"/> characters; null stays null.
    /// </summary>
    public static string Truncate(this string value, int maxLength) =>
        value == null || value.Length <= maxLength ? value : value.Substring(0, maxLength);

    /// <summary>
    /// The text with each line ending (CR LF, CR, LF, FF, NEL, LS, PS) replaced by
    /// <paramref name="replacementText"/>.
    /// </summary>
    public static string ReplaceLineEndings(this string value, string replacementText) =>
        Regex.Replace(value, "\r\n|[\r\n\f\u0085\u2028\u2029]", replacementText);
}
