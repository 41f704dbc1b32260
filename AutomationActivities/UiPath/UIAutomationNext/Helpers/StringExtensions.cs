namespace UiPath.UIAutomationNext.Helpers
{
    internal static class StringExtensions
    {
        /// <summary>
        /// The text without the double quotes around it, if it has them.
        /// </summary>
        public static string Unquote(this string value) =>
            value?.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"' ? value.Substring(1, value.Length - 2) : value;
    }
}
