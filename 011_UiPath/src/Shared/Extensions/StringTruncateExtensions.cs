namespace UiPath.Shared.Extensions
{
    public static class StringTruncateExtensions
    {
        /// <summary>
        /// The text cut to at most <paramref name="maxLength"/> characters; null stays null.
        /// </summary>
        public static string Truncate(this string text, int maxLength) =>
            text == null || text.Length <= maxLength ? text : text.Substring(0, maxLength);
    }
}
