using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Services;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.Semantic.Activities.Extensions
{
    /// <summary>
    /// Contains the <see langword="static"/> extension methods for the <see cref="string"/> class.
    /// </summary>
    internal static class StringExtensions
    {
        #region Private Members 

        /// <summary>
        /// The default characters that can be used as a delimeter.
        /// </summary>
        private static readonly char[] s_defaultSeparators = new char[] { ' ', '-', '_', '.' };

        /// <summary>
        /// Matches a lower case letter followed by an upper case letter.
        /// </summary>
        private static readonly Regex s_isLetter = new(@"[a-z][A-Z]", RegexOptions.Compiled);

        /// <summary>
        /// Finds a letter directly followed by a digit, where a space is inserted, for example
        /// "Item2" becomes "Item 2".
        /// </summary>
        private static readonly Regex s_isNumberAfterLetter = new(@"[a-zA-Z][0-9]", RegexOptions.Compiled);

        private static readonly Regex s_isNumberBeforeLetter = new(@"[0-9][a-zA-Z]", RegexOptions.Compiled);        
        
        /// <summary>
        /// Any character outside letters, digits and underscore is removed. Underscore is kept
        /// because it serves as the word split marker.
        /// </summary>
        private static readonly Regex s_invalidCharsRgx = new(@"[^_a-zA-Z0-9]", RegexOptions.Compiled);

        /// <summary>
        /// Zero-width match just after each whitespace character, so an underscore is inserted
        /// there and the space is later dropped as an invalid character.
        /// </summary>
        private static readonly Regex s_whiteSpace = new(@"(?<=\s)", RegexOptions.Compiled);

        private static readonly Regex s_startsWithLowerCaseChar = new(@"^[a-z]", RegexOptions.Compiled);

        /// <summary>
        /// Lowers an all-caps word after its first letter, for example "ID" becomes "Id".
        /// </summary>
        private static readonly Regex s_firstCharFollowedByUpperCasesOnly = new(@"(?<=[A-Z])[A-Z0-9]+$", RegexOptions.Compiled);

        private static readonly Regex s_lowerCaseNextToNumber = new(@"(?<=[0-9])[a-z]", RegexOptions.Compiled);

        /// <summary>
        /// Lowers capitals that sit inside an acronym and are followed by a new word or a digit,
        /// for example "XMLParser" becomes "XmlParser".
        /// </summary>
        private static readonly Regex s_upperCaseInside = new(@"(?<=[A-Z])[A-Z]+?((?=[A-Z][a-z])|(?=[0-9]))", RegexOptions.Compiled);

        /// <summary>
        /// Represents a class to hold the result of matching for <see cref="string"/>.
        /// </summary>
        public record TextInfo
        {
            /// <summary>
            /// Gets or sets the match resultant text.
            /// </summary>
            public string Text { get; init; }

            /// <summary>
            /// Gets or sets a flag indicating that the result was parsed and contains an ellipsis.
            /// </summary>
            public bool HasEllipsis { get; init; }
        }

        #endregion

        /// <summary>
        /// Divides the <paramref name="label"/> by its last significant character and the white-spaces that preceeds it.
        /// </summary>
        /// <param name="label">The label to format.</param>
        /// <returns>An updated text if the input is not null and if the value contains a label, the label minus any symbols that preceeds it.</returns>
        public static string FormatLabel(this string label)
        {
            // Null and whitespace-only labels are returned as they are, not trimmed to empty.
            if (string.IsNullOrWhiteSpace(label))
                return label;

            // first format the label
            var formattedLabel = label.Trim().FormatValue();

            // remove symbols such as period-blank
            // because they artificially increase the weight
            if (formattedLabel.Length > 1)
            {
                // The trim result is kept only if something is left, so a label made only of these
                // symbols, such as "::", stays unchanged.
                string temp = formattedLabel.TrimEnd(':', ';', '.', ' ', ',');

                if (temp.Length > 0)
                    formattedLabel = temp;
            }

            return formattedLabel;
        }

        
        /// <summary>
        /// Formats a string by replacing multiple white spaces with a single space and removing leading white spaces.
        /// </summary>
        /// <param name="input">The string to format.</param>
        /// <returns>The formatted string . If the input is null or empty, the original value to be returned.</returns>
        public static string FormatValue(this string input)
        {
            if (string.IsNullOrEmpty(input))
                return input;

            StringBuilder result = new();

            foreach (char ch in input)
            {
                // Runs of spaces, tabs and line breaks collapse into one space. Leading whitespace
                // is dropped because nothing has been appended yet. A single trailing space can
                // remain.
                if (ch == ' ' || ch == '\t' || ch == '\r' || ch == '\n')
                {
                    if (result.Length > 0 && result[result.Length - 1] != ' ')
                        result.Append(' ');
                }
                else
                {
                    result.Append(ch);
                }
            }

            return result.ToString();
        }

        public static string RemoveSuffix(this string input, string suffix)
        {
            // The null check guards input only. A null suffix makes EndsWith throw.
            if (input?.EndsWith(suffix) == true)
            {
                return input.Substring(0, input.Length - suffix.Length);
            }
            return input;
        }

        /// <summary>
        /// A hash of the text that is the same in every process and run, unlike
        /// string.GetHashCode, so it can name things that are kept between runs.
        /// </summary>
        public static int GetNonRandomizedHashCode(this string value)
        {
            unchecked
            {
                int hash1 = 5381;
                int hash2 = hash1;
                for (int i = 0; i < value.Length; i += 2)
                {
                    hash1 = ((hash1 << 5) + hash1) ^ value[i];
                    if (i + 1 < value.Length)
                    {
                        hash2 = ((hash2 << 5) + hash2) ^ value[i + 1];
                    }
                }

                return hash1 + hash2 * 1566083941;
            }
        }

        /// <summary>
        /// The URL without its query and fragment; null when it is not a URL.
        /// </summary>
        public static string GetDomainWithPath(this string url)
        {
            try
            {
                return new UriBuilder(url).Uri.GetLeftPart(UriPartial.Path);
            }
            catch (UriFormatException)
            {
                return null;
            }
        }

        public static int GetStringArrayHashCode(this IEnumerable<string> values)
        {
            // Sorting makes the hash independent of order, so {"b","a"} and {"a","b"} hash alike.
            // Duplicates still change the result.
            var composedString = string.Join(", ", values.OrderBy(s => s));

            return composedString.GetNonRandomizedHashCode();
        }

        public static string GetMatchingItem(this IReadOnlyCollection<string> values, string toFind)
        {
            if (values.IsNullOrEmpty())
                return null;

            // Strategies run from strictest to loosest, so an exact match wins over a
            // case-insensitive or trimmed one.
            foreach (var matchFunc in GetMatchingFuncStrategies())
            {
                var matchItem = values.FirstOrDefault(i => matchFunc(i, toFind));
                // FirstOrDefault cannot tell a matched null item from no match, so a null entry is
                // never returned.
                if (matchItem != null)
                    return matchItem;

                // cannot apply further strategies
                if (toFind.IsNullOrEmpty())
                    return null;
            }

            return null;
        }

        private static IEnumerable<Func<string, string, bool>> GetMatchingFuncStrategies()
        {
            yield return (s1, s2) => s1 == s2;
            yield return (s1, s2) => s1.Equals(s2, StringComparison.OrdinalIgnoreCase);
            yield return (s1, s2) => s1.Trim() == s2.Trim();
            yield return (s1, s2) => s1.Trim().Equals(s2.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns a value indicating whether a specified substring occurs within this string
        /// considering that the searched string is surrounded by one of the default set of separators.
        /// </summary>
        /// <param name="input">The string in which to search.</param>
        /// <param name="value">The string to seek.</param>
        /// <param name="caseSensitive">True to check the value as case sensitive, otherwise False.</param>
        /// <returns>True if the input contains the value, False otherwise.</returns>
        public static bool ContainsValueBySeparator(this string input, string value, bool caseSensitive = false)
        {
            return ContainsValueBySeparator(input, value, caseSensitive, s_defaultSeparators);
        }

        /// <summary>
        /// Returns a value indicating whether a specified substring occurs within this string 
        /// considering that the searched substring may be surrounded by a set of separators.
        /// </summary>
        /// <param name="input">The string in which to search.</param>
        /// <param name="value">The string to seek.</param>
        /// <param name="caseSensitive">True to check the value as case sensitive, otherwise False.</param>
        /// <param name="separators">The characters that can be considered as word separators.</param>
        /// <returns>True if the input contains the value, False otherwise.</returns>
        public static bool ContainsValueBySeparator(this string input, string value, bool caseSensitive, params char[] separators)
        {
            if (string.IsNullOrWhiteSpace(input) || string.IsNullOrWhiteSpace(value))
                return false;

            // Case-sensitive checks use the current culture, while case-insensitive checks use
            // ordinal rules.
            var comparisonType = caseSensitive ? StringComparison.CurrentCulture : StringComparison.OrdinalIgnoreCase;
            if (input.Equals(value, comparisonType))
                return true;

            // optimization step for the case where the value is not contained
            // therefore there is no reason to iterate all the other possibilities
            if (input.IndexOf(value, comparisonType) == -1)
                return false;

            foreach (char separator in separators)
            {
                // The value must start or end the input next to a separator, or sit between two
                // separators. For example "user-name" contains "name" with '-', but "username"
                // does not.
                if (input.StartsWith(value + separator.ToString(), comparisonType) ||
                    input.EndsWith(separator.ToString() + value, comparisonType) ||
                    input.IndexOf(separator.ToString() + value + separator.ToString(), comparisonType) != -1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Retrieves the first line of the text.
        /// </summary>
        /// <param name="input">The text from which the first row should be retrieved.</param>
        /// <param name="ignoreEmptyLines">A <see langword="bool"/> indicating whether to ignore empty lines or not.</param>
        /// <param name="addEllipsis">A <see langword="bool"/> indicating whether to add ellipsis at the end of the text or not.</param>
        /// <returns>The first line of the <paramref name="input"/>.</returns>
        public static TextInfo GetFirstLine(this string input, bool ignoreEmptyLines = true, bool addEllipsis = true)
        {
            if (input.IsNullOrEmpty())
                return new() { Text = input };

            var ellipsis = addEllipsis ? "…" : string.Empty;
            var start = 0;
            for (var i = 0; i < input.Length; i++)
            {
                // "\r\n" counts as two breaks. The empty piece between them is skipped only when
                // ignoreEmptyLines is true.
                if (input[i] == '\n' || input[i] == '\r')
                {
                    var line = input[start..i];
                    start = i + 1;

                    if (!ignoreEmptyLines || !string.IsNullOrWhiteSpace(line))
                    {
                        // The ellipsis is added only when text follows the break, even if that
                        // text is blank.
                        return i < input.Length - 1
                            ? new() { Text = line + ellipsis, HasEllipsis = addEllipsis }
                            : new() { Text = line };
                    }
                }
            }

            // When every line was skipped as empty, the text after the last break is returned. For
            // "\n\nabc" that is "abc".
            return new()
            {
                Text = start > 0 ? input[start..] : input
            };
        }

        /// <summary>The text in bold, as the messages shown to the user mark it.</summary>
        public static string ToBold(this string text) => $"<b>{text}</b>";

        public static bool HasAnyLetter(this string text) => text is not null && text.Any(char.IsLetter);

        /// <summary>
        /// The text trimmed, when it says something: it holds a letter or a digit.
        /// </summary>
        public static bool TryGetValidText(this string text, out string validText)
        {
            validText = text?.Trim();
            if (string.IsNullOrEmpty(validText) || !validText.Any(char.IsLetterOrDigit))
            {
                validText = null;
                return false;
            }

            return true;
        }

        public static bool IsPdfFile(this string path) =>
            !string.IsNullOrWhiteSpace(path) && path.Trim().EndsWith(".pdf", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// A file of rows and columns: CSV or a workbook.
        /// </summary>
        public static bool IsTableBasedFile(this string path) => path.IsCsvFile() || path.IsExcelFile();

        public static byte[] Base64ToByteArray(this string base64) => Convert.FromBase64String(base64);

        public static System.Drawing.Bitmap Base64ToBitmap(this string base64) =>
            new System.Drawing.Bitmap(new MemoryStream(base64.Base64ToByteArray()));

        /// <summary>
        /// The local path of a file address (file:///C:/a.pdf gives C:\a.pdf); null for any other
        /// address.
        /// </summary>
        public static string GetLocalFileUrl(this string url) =>
            Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : null;

        /// <summary>
        /// Tries to convert text to a more user-friendly format.
        /// </summary>
        /// <remarks>
        /// Adds blank spaces between words and between letters and special chars (e.g. 3rdParty --> 3rd Party).
        /// </remarks>
        /// <param name="input">The input text</param>
        /// <param name="result">Returns the same value if the input is invalid, or null if any exception occurred.</param>
        /// <returns>True if no exception occurred during the execution, False otherwise.</returns>
        public static bool TryToUserFriendlyName(this string input, out string result)
        {
            try
            {
                result = input;

                if (string.IsNullOrWhiteSpace(input))
                    return false;

                result = input.ToPascalCase();
                // "myValue" becomes "My value": a space goes before each inner capital and the
                // capital is lowered.
                result = s_isLetter.Replace(result, m => $"{m.Value[0]} {char.ToLower(m.Value[1])}");
                result = s_isNumberAfterLetter.Replace(result, m => $"{ m.Value[0]} {m.Value[1]}");
                // "3rdParty" becomes "3rd party" by the earlier steps. This step only splits
                // digit-then-letter pairs, for example "Item2b" becomes "Item 2 b".
                result = s_isNumberBeforeLetter.Replace(result, m => $"{ m.Value[0]} {char.ToLower(m.Value[1])}");

                return !string.IsNullOrWhiteSpace(result);
            }
            catch (Exception e)
            {
                e.Trace(TraceEventType.Error);
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the input contains one instance of the given text.
        /// </summary>
        /// <param name="input">Self reference.</param>
        /// <param name="text">The text to search in the input.</param>
        /// <returns>True if there is only one instance, otherwise False.</returns>
        public static bool HasOnlyOneInstanceOf(this string input, string text)
        {
            // Ordinal or culture matching follows the default string.IndexOf(string) overloads. An
            // empty text matches at 0 and at the end, so it returns false for non-empty input.
            var index = input.IndexOf(text);
            if (index == -1)
                return false;
            return index == input.LastIndexOf(text);
        }

        /// <summary>
        /// Converts the input text to PascalCase (also known as UpperCamelCase).
        /// </summary>
        /// <param name="input">Self reference</param>
        /// <returns>The same text converted to PascalCase if input is valid, otherwise the same value.</returns>
        private static string ToPascalCase(this string input)
        {
            if (string.IsNullOrWhiteSpace(input))
                return input;

            // Words are split on underscores, and on whitespace once it is turned into
            // underscores. Each word is then capitalised and its acronyms lowered. For example "my
            // first_id" becomes "MyFirstId".
            return string.Concat(s_invalidCharsRgx.Replace(s_whiteSpace.Replace(input, "_"), string.Empty)
            .Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(w => s_startsWithLowerCaseChar.Replace(w, m => m.Value.ToUpper()))
            .Select(w => s_firstCharFollowedByUpperCasesOnly.Replace(w, m => m.Value.ToLower()))
            .Select(w => s_lowerCaseNextToNumber.Replace(w, m => m.Value.ToUpper()))
            .Select(w => s_upperCaseInside.Replace(w, m => m.Value.ToLower())));
        }

        public static IEnumerable<string> GetNextSourceText(this string fullSourceText, GenerateSourceDirection direction, char? splitBy = ' ')
        {
            if (fullSourceText.IsNullOrEmpty())
                yield break;

            // Right2Left yields the full text first and then ever shorter prefixes. Left2Right
            // yields growing prefixes and the full text last.
            if (direction == GenerateSourceDirection.Right2Left)
            {
                yield return fullSourceText;
            }

            if (splitBy != null)
            {                
                int start = direction == GenerateSourceDirection.Left2Right ? 0 : fullSourceText.Length - 1;
                int step = direction == GenerateSourceDirection.Left2Right ? 1 : -1;

                // Usefull for direction = Right2Left. We avoid duplicating in cases when there are many separators on last position.
                // Example: "text_____test.": will return "text", but not "text____", "text____t".
                // Same will work for direction = Left2Right
                int lastIndex = start - step;

                for (int index = start; index >= 0 && index < fullSourceText.Length; index += step)
                {
                    if (fullSourceText[index] == splitBy)
                    {                        
                        // Only the first separator of a run produces a prefix, measured in the
                        // scan direction, so repeated separators give no duplicates.
                        if (index - step != lastIndex)
                            yield return fullSourceText[0..index];

                        lastIndex = index;
                    }
                }
            }
            else
            {
                int start = 0;
                int end = fullSourceText.Length - 1;
                // Without a separator, prefixes are produced by halving. For length 8 Left2Right
                // gives lengths 4, 6 and 7, and Right2Left gives 4, 2 and 1.
                while (start < end)
                {
                    int middle = (start + end) / 2;
                    yield return fullSourceText[0..(middle + 1)];

                    if (direction == GenerateSourceDirection.Left2Right)
                    {
                        start = middle + 1;                        
                    }
                    else
                    {
                        end = middle - 1;
                    }
                }
            }

            if (direction == GenerateSourceDirection.Left2Right)
            {
                yield return fullSourceText;
            }
        }

        public static IEnumerable<string> Chunk(this string input, int chunkSize)
        {
            if (chunkSize < 1)
            {
                // Rejects zero and negative sizes, which would otherwise loop forever or fail in
                // Substring. Because this is an iterator, the exception surfaces on the first
                // enumeration, not at the call.
                throw new ArgumentOutOfRangeException();
            }

            if (input.IsNullOrEmpty())
            {
                yield break;
            }

            for (int i = 0; i < input.Length; i += chunkSize)
            {
                // The last chunk may be shorter. For example "abcde" in chunks of 2 gives "ab",
                // "cd", "e".
                int currentLength = Math.Min(chunkSize, input.Length - i);

                yield return input.Substring(i, currentLength);
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, and any unknown name, or null, maps to None.
        /// </summary>
        public static CVConsumer ToCVConsumer(this string consumer) => consumer switch
        {
            "UIA" => CVConsumer.UIA,
            "Jarvis" => CVConsumer.Jarvis,
            "WINGMAN" => CVConsumer.Wingman,
            "CLIPBOARD-AI" => CVConsumer.CB_AI,
            _ => CVConsumer.None
        };

        /// <summary>
        /// Checks if two strings are equivalent: same value or both null or empty.
        /// </summary>
        /// <param name="first">The first string.</param>
        /// <param name="second">The second string.</param>
        /// <returns>True if the strings are equivalent, otherwise False.</returns>
        public static bool IsEquivalent(this string first, string second)
        {
            // Null and empty count as equal to each other. Any other values are compared ordinally
            // and case-sensitively.
            if (string.IsNullOrEmpty(first))
            {
                return string.IsNullOrEmpty(second);
            }

            return first == second;
        }

        /// <summary>
        /// Gets the <see cref="CultureInfo"/> if the browser locale is present, or default otherwise.
        /// </summary>
        /// <returns>The adequate culture info instance.</returns>
        public static CultureInfo GetBrowserCultureOrDefault(this string browserLocale)
        {
            try
            {
                // A null or unknown locale throws here and falls back to the OS UI culture. An
                // empty string returns the invariant culture rather than the fallback.
                return CultureInfo.CreateSpecificCulture(browserLocale);
            }
            catch
            {
                return OSCultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// Determines the <see cref="EnvironmentVersion"/> based on the URL provided. 
        /// </summary>
        /// <param name="url">The location to search in.</param>
        /// <returns>A <see cref="EnvironmentVersion"/> for the given URL.</returns>
        public static EnvironmentVersion GetEnvironmentVersion(this string url)
        {
            // A URL with no parsable domain is treated as Production.
            var baseUrl = url.GetDomainWithPath()?.ToLower();
            if (baseUrl == null)
            {
                return EnvironmentVersion.Production;
            }
            // The checks are ordered, so the first matching substring decides the environment.
            if (baseUrl.Contains("localhost"))
            {
                return EnvironmentVersion.Local;
            }
            if (baseUrl.Contains("alpha.uipath.com"))
            {
                return EnvironmentVersion.Alpha;
            }
            if (baseUrl.Contains("staging.uipath.com") || baseUrl.Contains("id-preprod.uipath.com"))
            {
                return EnvironmentVersion.Staging;
            }
            return EnvironmentVersion.Production;
        }

        public static string FromBase64WithEncoding(this string base64Value)
        {
            // Invalid Base64 throws a FormatException to the caller.
            var bytes = Convert.FromBase64String(base64Value);
            var utf8 = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);

            using var streamCopy = new MemoryStream(bytes);            
            // The reader still detects a byte order mark in the data. The encoding setting only
            // affects writing.
            using var reader = new StreamReader(streamCopy, utf8);
            return reader.ReadToEnd();
        }
    }
}
