using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services
{
    /// <summary>
    /// Finds the formats in which a date text can be read, reads and writes dates in a format,
    /// and compares formats. Month and day names are read in the culture that the shared format
    /// helper inferred from the names of the last text whose formats were looked for.
    /// </summary>
    internal static class DateTimeHelper
    {
        private const string Separators = "/-. ";

        /// <summary>
        /// The orders of day, month and year that a numeric date text is tried in, the most usual
        /// first; "/" stands for the separator that the text uses.
        /// </summary>
        private static readonly string[] s_numericPatterns =
        {
            "MM/dd/yyyy", "dd/MM/yyyy", "yyyy/MM/dd", "MM/dd/yy", "dd/MM/yy", "yyyy/MM", "MM/yyyy"
        };

        /// <summary>
        /// The patterns of dates written with month names.
        /// </summary>
        private static readonly string[] s_namedPatterns =
        {
            "MMMM dd yyyy", "dd MMMM yyyy", "MMM dd yyyy", "dd MMM yyyy", "yyyy MMMM dd", "yyyy MMM dd",
            "dddd MMMM dd yyyy", "ddd MMM dd yyyy", "dddd dd MMMM yyyy", "ddd dd MMM yyyy", "MMMM yyyy", "MMM yyyy"
        };

        private static readonly Regex s_ordinalIndicator = new Regex(@"\b(\d{1,2})(st|nd|rd|th)\b", RegexOptions.IgnoreCase);

        private static readonly Regex s_formatSection = new Regex("(d+|M+|y+|H+|h+|m+|s+|f+|t+)");

        /// <summary>
        /// Removes the ordinal suffixes of day numbers, so "March 1st" reads as "March 1"; false
        /// when there are none.
        /// </summary>
        public static bool TryExcludeOrdinalIndicator(string value, out string result)
        {
            result = value;
            if (string.IsNullOrEmpty(value) || !s_ordinalIndicator.IsMatch(value))
            {
                return false;
            }

            result = s_ordinalIndicator.Replace(value, "$1");
            return true;
        }

        /// <summary>
        /// The formats that read the whole text as a date. A strict date needs a day, a month and
        /// a year.
        /// </summary>
        public static string[] GetDatePossiblePatterns(string value) => GetPossiblePatterns(value, false);

        public static bool TryGetFormat(string value, bool isTargetStrictDate, out SemaDateTimeFormatInfo formatInfo)
        {
            formatInfo = null;
            var patterns = GetPossiblePatterns(value, isTargetStrictDate);
            if (patterns.Length == 0)
            {
                return false;
            }

            formatInfo = new SemaDateTimeFormatInfo(patterns[0], GetCulture());
            return true;
        }

        /// <summary>
        /// The different dates that the text can be, read in each of the formats; in every
        /// format it can be read in when none are given.
        /// </summary>
        public static DateTime[] GetDistinctPossibleDateTimes(string value, string[] formats = null)
        {
            formats = formats?.Length > 0 ? formats : GetDatePossiblePatterns(value);
            return formats
                .Select(format => TryParse(Normalize(value), Normalize(format), out var date) ? date : (DateTime?)null)
                .Where(date => date.HasValue)
                .Select(date => date.Value)
                .Distinct()
                .ToArray();
        }

        /// <summary>
        /// True when every format reads the text as the same date, so the choice of format does
        /// not matter.
        /// </summary>
        public static bool AreEqualDateTimeFormatsForValue(string value, string[] formats)
        {
            return formats is null || GetDistinctPossibleDateTimes(value, formats).Length <= 1;
        }

        public static bool TryGetDateTimeFromDateString(string value, SemaDateTimeFormatInfo formatInfo, out DateTime date)
        {
            date = default;
            return formatInfo?.Format is not null && !string.IsNullOrWhiteSpace(value)
                && DateTime.TryParseExact(value.Trim(), formatInfo.Format, formatInfo.FormatInfo ?? DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AllowWhiteSpaces, out date);
        }

        public static bool TryGetDateStringFromDateTime(DateTime date, SemaDateTimeFormatInfo formatInfo, out string value)
        {
            value = null;
            if (string.IsNullOrEmpty(formatInfo?.Format))
            {
                return false;
            }

            value = date.ToString(formatInfo.Format, formatInfo.FormatInfo ?? DateTimeFormatInfo.InvariantInfo);
            return true;
        }

        /// <summary>
        /// Pads every numeric section of the format, so "d/M/yy" becomes "dd/MM/yyyy".
        /// </summary>
        public static string ExpandFormat(string format)
        {
            return format is null ? null : s_formatSection.Replace(format, m => m.Value switch
            {
                "d" or "M" or "H" or "h" or "m" or "s" => m.Value + m.Value,
                "yy" => "yyyy",
                _ => m.Value
            });
        }

        /// <summary>
        /// Unpads every numeric section of the format, so "dd/MM/yyyy" becomes "d/M/yyyy", which
        /// reads both padded and unpadded numbers.
        /// </summary>
        public static string CompressFormat(string format)
        {
            return format is null ? null : s_formatSection.Replace(format, m => m.Value switch
            {
                "dd" or "MM" or "HH" or "hh" or "mm" or "ss" => m.Value.Substring(1),
                _ => m.Value
            });
        }

        /// <summary>
        /// The same format up to the padding of its numbers.
        /// </summary>
        public static bool AreEqualDateFormats(string first, string second)
        {
            return first is not null && second is not null && CompressFormat(first) == CompressFormat(second);
        }

        /// <summary>
        /// The day, month and year come in the same order, whatever the separators and padding.
        /// </summary>
        public static bool AreSimilarDateFormats(string first, string second)
        {
            return first is not null && second is not null && GetSectionOrder(first) == GetSectionOrder(second);
        }

        private static string GetSectionOrder(string format)
        {
            return string.Concat(s_formatSection.Matches(format).Cast<Match>().Select(m => m.Value[0]).Where(c => c is 'd' or 'M' or 'y'));
        }

        private static string[] GetPossiblePatterns(string value, bool requireFullDate)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return Array.Empty<string>();
            }

            var text = Normalize(value);
            SemaDateTimeFormatHelper.DefaultFormatHelper.Reset();
            var separator = text.FirstOrDefault(c => Separators.IndexOf(c) >= 0);
            var patterns = text.Any(char.IsLetter)
                ? s_namedPatterns.Where(_ => HasKnownName(text))
                : s_numericPatterns.Select(p => separator == default ? p.Replace("/", string.Empty) : p.Replace('/', separator));

            return patterns
                .Where(p => !requireFullDate || (p.Contains("d") && p.Contains("M") && p.Contains("y")))
                .SelectMany(p => new[] { p, CompressFormat(p) }.Distinct())
                .Where(p => TryParse(text, p, out _))
                .ToArray();
        }

        private static bool HasKnownName(string text)
        {
            var helper = SemaDateTimeFormatHelper.DefaultFormatHelper;
            return text.Split(' ').Any(word => helper.IsFullMonthName(word) || helper.IsAbbreviatedMonthName(word)
                || helper.IsFullDayName(word) || helper.IsAbbreviatedDayName(word));
        }

        private static bool TryParse(string value, string format, out DateTime date)
        {
            return DateTime.TryParseExact(value, format, GetCulture(), DateTimeStyles.AllowWhiteSpaces, out date);
        }

        private static DateTimeFormatInfo GetCulture() => SemaDateTimeFormatHelper.DefaultFormatHelper.GetInferredDateTimeFormatInfo();

        /// <summary>
        /// Commas become spaces and runs of spaces one space, so "Monday, March 4, 2024" reads
        /// like "Monday March 4 2024".
        /// </summary>
        private static string Normalize(string value)
        {
            return Regex.Replace(value.Replace(',', ' ').Trim(), @"\s+", " ");
        }
    }
}
