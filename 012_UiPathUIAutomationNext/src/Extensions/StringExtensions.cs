using System;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class StringExtensions
    {
        /// <summary>
        /// The text's UTF-8 bytes in base 64.
        /// </summary>
        /// <summary>
        /// What a secret text is written as where it is kept or shown: a fixed mask that tells
        /// neither the text nor its length; an empty or null text stays as it is.
        /// </summary>
        public static string ToPasswordMask(this string text) => string.IsNullOrEmpty(text) ? text : "********";

        public static string ToBase64(this string text)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Text that XAML takes as it is: a leading brace, which would start a markup extension,
        /// gets the {} escape.
        /// </summary>
        public static string ToSafeXaml(this string text)
        {
            return text != null && text.StartsWith("{") ? "{}" + text : text;
        }

        /// <summary>
        /// The index of the last character that matches; -1 when none does.
        /// </summary>
        public static int LastIndexOf(this string text, Func<char, bool> predicate)
        {
            for (var i = text.Length - 1; i >= 0; i--)
            {
                if (predicate(text[i]))
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
