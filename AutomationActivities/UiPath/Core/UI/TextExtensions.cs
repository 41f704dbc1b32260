namespace UiPath.Core.UI
{
    /// <summary>
    /// Marks text for the message boxes of the classic activities, which read simple markup.
    /// </summary>
    public static class TextExtensions
    {
        public static string ToBold(this string value)
        {
            return "<b>" + value + "</b>";
        }
    }
}
