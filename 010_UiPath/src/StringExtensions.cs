namespace UiPath;

internal static class StringExtensions
{
    public static bool IsNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

    /// <summary>
    /// The text cut to at most <paramref name="maxLength"/> characters; null stays null.
    /// </summary>
    public static string Truncate(this string value, int maxLength) =>
        value == null || value.Length <= maxLength ? value : value.Substring(0, maxLength);
}
