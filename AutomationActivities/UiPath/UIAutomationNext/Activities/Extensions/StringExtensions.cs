/*
 * Escapes and unescapes text for use inside string literals of the project's expression language,
 * doubles '[' in text to be typed, and splits brace-delimited lists.
 */
using System;
using System.Linq;
using UiPath.Shared.Activities.Services;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class StringExtensions
    {
        public static string ToSafeLiteralValue(this string input)
        {
            // Null, empty and whitespace-only input is returned unchanged.
            if (string.IsNullOrWhiteSpace(input))
            {
                return input;
            }

            // VB doubles quotes, so a"b becomes a""b. Languages other than VB and C# leave the
            // text unchanged.
            if (ArgumentFactoryHelper.ProjectLanguage == Language.VB)
            {
                input = input.Replace("\"", "\"\"");
            }
            else if (ArgumentFactoryHelper.ProjectLanguage == Language.CS)
            {
                // Backslashes are doubled before quotes are escaped, so the backslashes added for
                // quotes are not doubled again. Example: c:\x"y becomes c:\\x\"y.
                input = input.Replace("\\", "\\\\");
                input = input.Replace("\"", "\\\"");
            }

            return input;
        }

        public static string FromSafeLiteralValue(this string input)
        {
            return FromSafeLiteralValue(input, ArgumentFactoryHelper.ProjectLanguage);
        }

        public static string FromSafeLiteralValue(this string input, Language language)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return input;
            }
            if (language == Language.VB)
            {
                input = input.Replace("\"\"", "\"");
            }
            else if (language == Language.CS)
            {
                // Reverses C# escaping in the opposite order: backslash pairs collapse first, then
                // \" becomes a quote.
                input = input.Replace("\\\\", "\\");
                input = input.Replace("\\\"", "\"");
            }

            return input;
        }

        /// <summary>
        /// used for type into to escape special key markers such as [v] >> [[v]/>
        /// </summary>
        public static string EscapeSpecialKeyMarkers(this string value, InputMethod inputMethod)
        {
            // UIAutomation input is returned unescaped, as is blank input or text without '['.
            if (string.IsNullOrWhiteSpace(value)
                || inputMethod == InputMethod.UIAutomation /* we don't use SendKeys */
                || !value.Contains("[" /* do not use special char here */ ))
            {
                return value;
            }
            // Only opening brackets are doubled; "[v]" becomes "[[v]".
            return value.Replace("[" /* do not use special char here */ , "[["/* do not use special char here */);
        }

        /// <summary>
        /// Expecting string values in format {value1,value2,...}
        /// </summary>
        public static bool TryParseArrayExpression(this string value, out string[] values)
        {
            // Set first, so every false return leaves an empty array.
            values = Array.Empty<string>();
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            // Uses the first '{' and the first '}'; any text outside them is ignored.
            var startArrayExpIndex = value.IndexOf('{');
            var endArrayExpIndex = value.IndexOf('}');

            if (startArrayExpIndex == -1 || endArrayExpIndex == -1)
            {
                return false;
            }
            
            // Empty entries are dropped before trimming, so "{a,,b}" gives a and b, but "{a, ,b}"
            // gives a, an empty string and b; "{}" returns true with no values.
            values = value.Substring(startArrayExpIndex + 1, endArrayExpIndex - startArrayExpIndex - 1)
                .Split(new []{','}, StringSplitOptions.RemoveEmptyEntries)
                .Select(e=>e.Trim()).ToArray();
            
            return true;
        }
    }    
}
