using System;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// Shortens target text for display and makes it safe to embed in XAML.
    /// </summary>
    internal static class TextHelper
    {
        private const int MAX_TARGET_LEN = 100;

        public static string FormatTargetText(string input) => FormatTargetText(input, false);

        /// <summary>
        /// The same; text set as a value of an object, such as an activity's display name, is not
        /// made safe for XAML, which its serializer does.
        /// </summary>
        public static string FormatTargetText(string input, bool isObjectValue)
        {
            var trimmed = input?.Trim();
            // Null, empty or whitespace-only input comes back trimmed and unescaped (null stays
            // null).
            if (string.IsNullOrWhiteSpace(trimmed))
            {
                return trimmed;
            }

            var formattedText = EnsureMaxLength(trimmed);
            return isObjectValue ? formattedText : formattedText.ToSafeXaml();
        }

        /// <summary>
        /// Cuts text to 100 characters, then back to the last non-alphanumeric character, so a word
        /// is not split; e.g. 150 letters with a space at 95 become 95 characters. If there is no
        /// separator, all 100 characters are kept.
        /// </summary>
        private static string EnsureMaxLength(string trimmed)
        {
            if (trimmed.Length <= MAX_TARGET_LEN)
            {
                return trimmed;
            }

            trimmed = trimmed.Substring(0, MAX_TARGET_LEN);
            var lastSeparatorIndex = trimmed.LastIndexOf(ch => !char.IsLetterOrDigit(ch));
            if (lastSeparatorIndex != -1)
            {
                return trimmed.Substring(0, lastSeparatorIndex);
            }

            return trimmed;
        }
    }
}
