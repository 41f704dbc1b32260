using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// The candidate text that matched, how, and how well (0 to 1).
    /// </summary>
    internal class TextMatchResult
    {
        public string Text { get; set; }

        public TextMatchType MatchType { get; set; }

        public double Score { get; set; }

        /// <summary>A result names a candidate and was matched by one of the methods.</summary>
        public bool IsValid() => Text != null && MatchType != TextMatchType.None;
    }
}
