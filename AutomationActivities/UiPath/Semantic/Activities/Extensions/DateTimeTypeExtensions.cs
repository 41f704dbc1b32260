/*
 * Maps DateTimeType values to two kinds of format pattern: one shown to the user, built from a
 * culture's short date and time patterns, and a fixed, culture-independent pattern for the value
 * itself. Culture lookups go through a shared, thread-safe cache keyed by locale name. That cache
 * also stores null for locales that failed, so a bad locale is not created again.
 */
using System.Collections.Concurrent;
using System.Globalization;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class DateTimeTypeExtensions
    {
        private static readonly ConcurrentDictionary<string, DateTimeFormatInfo> s_dateTimeFormatCache = new ConcurrentDictionary<string, DateTimeFormatInfo>();

        /// <summary>
        /// Uses the locale's format when it resolves, otherwise the format of osUICulture. For
        /// en-US, DatetimeLocalStandardType gives "M/d/yyyy h:mm tt". Week, month and any other
        /// type give null.
        /// </summary>
        public static string GetDisplayedStandardFormat(this DateTimeType type, string locale, CultureInfo osUICulture)
        {
            string result = null;
            if (!TryCreateSpecificCulture(locale, out var sCulture))
            {
                sCulture = osUICulture.DateTimeFormat;
            }

            if (type == DateTimeType.DateStandardType)
            {
                result = sCulture.ShortDatePattern;
            }
            else if (type == DateTimeType.TimeStandardType)
            {
                result = sCulture.ShortTimePattern;
            }
            else if (type == DateTimeType.DatetimeLocalStandardType)
            {
                result = sCulture.ShortDatePattern + " " + sCulture.ShortTimePattern;
            }

            else if (type == DateTimeType.WeekStandardType || type == DateTimeType.MonthStandardType)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// These are the forms HTML date, time and datetime-local inputs use for their values; any
        /// other type gives null.
        /// </summary>
        public static string GetValueStandardFormat(this DateTimeType type)
        {
            switch (type)
            {
                case DateTimeType.DateStandardType:
                    return "yyyy-MM-dd";
                case DateTimeType.TimeStandardType:
                    return "HH:mm";
                case DateTimeType.DatetimeLocalStandardType:
                    return "yyyy-MM-ddTHH:mm";
            }

            return null;
        }

        public static bool IsStandardDateTimeType(this DateTimeType type)
        {
            return type == DateTimeType.DateStandardType || type == DateTimeType.DatetimeLocalStandardType || type == DateTimeType.WeekStandardType || type == DateTimeType.MonthStandardType || type == DateTimeType.TimeStandardType;
        }

        /// <summary>
        /// A null name returns false before touching the cache, because ConcurrentDictionary
        /// rejects null keys. Under contention the factory may run more than once for the same key,
        /// but each run yields the same result.
        /// </summary>
        private static bool TryCreateSpecificCulture(string culture, out DateTimeFormatInfo format)
        {
            if (culture == null)
            {
                format = null;
                return false;
            }

            format = s_dateTimeFormatCache.GetOrAdd(culture, key =>
            {
                try
                {
                    return CultureInfo.CreateSpecificCulture(key).DateTimeFormat;
                }
                catch
                {
                    return null;
                }
            });

            return format != null;
        }
    }
}
