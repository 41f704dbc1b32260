using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Utils
{
    internal static class DateTimeUtils
    {
        /// <summary>
        /// The standard form in which a date input gives its value, its minimum and its maximum.
        /// </summary>
        private const string StandardDateFormat = "yyyy-MM-dd";

        public static bool TryParseDate(string value, string format, out DateTime date)
        {
            return TryParseDate(value, format, null, out date);
        }

        /// <summary>
        /// Reads the value in the given format: with the culture given, else with the invariant
        /// and then the current culture.
        /// </summary>
        public static bool TryParseDate(string value, string format, DateTimeFormatInfo formatInfo, out DateTime date)
        {
            date = default;
            if (string.IsNullOrWhiteSpace(value) || string.IsNullOrEmpty(format))
            {
                return false;
            }

            foreach (var culture in new IFormatProvider[] { formatInfo, DateTimeFormatInfo.InvariantInfo, CultureInfo.CurrentCulture })
            {
                if (culture is not null && DateTime.TryParseExact(value.Trim(), format, culture, DateTimeStyles.AllowWhiteSpaces, out date))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A date input whose minimum and maximum fall in one year shows its year section
        /// disabled, and in one month its month section too, where the browser supports that;
        /// the format then leaves those sections out, as they are not typed.
        /// </summary>
        public static string TrimDateTimeDisabledSections(string format, string minDate, string maxDate, NBrowserType browserType)
        {
            if (!browserType.SupportsDateTimeDisabledSections()
                || !TryParseDate(minDate, StandardDateFormat, out var min)
                || !TryParseDate(maxDate, StandardDateFormat, out var max)
                || min.Year != max.Year)
            {
                return format;
            }

            var trimmed = RemoveSection(format, 'y');
            return min.Month == max.Month ? RemoveSection(trimmed, 'M') : trimmed;
        }

        private static string RemoveSection(string format, char section)
        {
            // The section goes together with the separator that joins it to its neighbour.
            var result = Regex.Replace(format, $"{section}+[^a-zA-Z]*$", string.Empty);
            return result == format ? Regex.Replace(format, $"{section}+[^a-zA-Z]*", string.Empty) : result.TrimEnd('/', '-', '.', ' ');
        }
    }
}
