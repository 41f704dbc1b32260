using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <inheritdoc />
    /// <summary>
    /// Represents the result of the GetText Operation.
    /// </summary>
    internal class GetTextResult : IGetTextResult
    {
        /// <summary>
        /// Creates a new instance of <see cref="GetTextResult"/>
        /// </summary>
        /// <param name="text">The value that was retrieved.</param>
        /// <param name="method">The method that was used to scrape the element.</param>
        public GetTextResult(string text, GetTextMethod method)
        {
            // Surrounding whitespace is always removed and a null text stays null, so callers can
            // compare Text without trimming it again.
            Text = text?.Trim();
            Method = method;
        }

        /// <summary>
        /// Creates a new instance of <see cref="GetTextResult"/> that keeps the words of the text.
        /// </summary>
        public GetTextResult(string text, IEnumerable<Models.WordInfoModel> words, GetTextMethod method) : this(text, method)
        {
            Words = words;
        }

        /// <inheritdoc />
        public string Text { get; }

        /// <inheritdoc />
        public IEnumerable<Models.WordInfoModel> Words { get; }

        /// <inheritdoc />
        public GetTextMethod Method { get; }
    }
}
