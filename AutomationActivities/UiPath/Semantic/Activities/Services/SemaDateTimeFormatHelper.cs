/*
 * Decides whether a text is a month or day name while inferring which culture the date text uses.
 * The first positive match is checked against invariant names first and then through the base
 * helper's culture. It is stored, and from then on all four checks compare only against that
 * culture's names. The stored culture persists across calls on the same instance until Reset.
 * GetInferredDateTimeFormatInfo exposes it and falls back to the invariant culture while nothing
 * is stored.
 */
using System;
using System.Globalization;
using System.Linq;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Services
{
    internal class SemaDateTimeFormatHelper : DateTimeFormatHelper
    {
        /// <summary>
        /// Shared instance: its inferred culture persists across all callers until Reset, which the
        /// date helper calls for each date text it reads.
        /// </summary>
        public static readonly SemaDateTimeFormatHelper DefaultFormatHelper = new SemaDateTimeFormatHelper(OSCultureInfo.CurrentCulture.DateTimeFormat);

        /// <summary>
        /// Null means no culture has been inferred yet; it is set only by a successful name check
        /// and cleared only by Reset.
        /// </summary>
        private DateTimeFormatInfo _inferredDateTimeFormatInfo;

        public SemaDateTimeFormatHelper(DateTimeFormatInfo dateInfo) : base(dateInfo)
        {
            _inferredDateTimeFormatInfo = null;
        }

        /// <summary>
        /// Forgets the inferred culture, so the next date text infers its own.
        /// </summary>
        public void Reset() => _inferredDateTimeFormatInfo = null;

        public DateTimeFormatInfo GetInferredDateTimeFormatInfo()
        {
            return _inferredDateTimeFormatInfo ?? DateTimeFormatInfo.InvariantInfo;
        }

        public override bool IsFullMonthName(string value)
        {
            // Once a culture is stored, a name that matches only the other culture returns false.
            // Example: after "January" stores the invariant culture, a month name known only to
            // the helper's own culture is rejected until Reset.
            if (_inferredDateTimeFormatInfo is not null)
            {
                return _inferredDateTimeFormatInfo.MonthNames.Any(sample => string.Equals(sample, value, StringComparison.OrdinalIgnoreCase));
            }

            // Invariant names are tried before the base check, so a name present in both cultures
            // stores the invariant culture.
            if (DateTimeFormatInfo.InvariantInfo.MonthNames.Any(sample => string.Equals(sample, value, StringComparison.OrdinalIgnoreCase)))
            {
                _inferredDateTimeFormatInfo = DateTimeFormatInfo.InvariantInfo;
                return true;
            }

            if (base.IsFullMonthName(value))
            {
                _inferredDateTimeFormatInfo = _dateTimeFormatInfo;
                return true;
            }

            // A failed check stores nothing, so the next check still tries both cultures.
            return false;
        }

        public override bool IsAbbreviatedMonthName(string value)
        {
            if (_inferredDateTimeFormatInfo is not null)
            {
                return _inferredDateTimeFormatInfo.AbbreviatedMonthNames.Any(sample => string.Equals(sample, value, StringComparison.OrdinalIgnoreCase));
            }

            if (DateTimeFormatInfo.InvariantInfo.AbbreviatedMonthNames.Any(sample => string.Equals(sample, value, StringComparison.OrdinalIgnoreCase)))
            {
                _inferredDateTimeFormatInfo = DateTimeFormatInfo.InvariantInfo;
                return true;
            }

            if (base.IsAbbreviatedMonthName(value))
            {
                _inferredDateTimeFormatInfo = _dateTimeFormatInfo;
                return true;
            }

            return false;
        }

        public override bool IsFullDayName(string value)
        {
            if (_inferredDateTimeFormatInfo is not null)
            {
                return _inferredDateTimeFormatInfo.DayNames.Any(sample => string.Equals(sample, value, StringComparison.OrdinalIgnoreCase));
            }

            if (DateTimeFormatInfo.InvariantInfo.DayNames.Any(sample => string.Equals(sample, value, StringComparison.OrdinalIgnoreCase)))
            {
                _inferredDateTimeFormatInfo = DateTimeFormatInfo.InvariantInfo;
                return true;
            }

            if (base.IsFullDayName(value))
            {
                _inferredDateTimeFormatInfo = _dateTimeFormatInfo;
                return true;
            }

            return false;
        }

        public override bool IsAbbreviatedDayName(string value)
        {
            if (_inferredDateTimeFormatInfo is not null)
            {
                return _inferredDateTimeFormatInfo.AbbreviatedDayNames
                    .Any(sample => string.Equals(sample, value, StringComparison.OrdinalIgnoreCase));
            }

            // Only this invariant comparison drops periods from the sample names; the
            // inferred-culture branch above compares the stored names unchanged.
            if (DateTimeFormatInfo.InvariantInfo.AbbreviatedDayNames
                .Any(sample => string.Equals(sample.Replace(".", ""), value, StringComparison.OrdinalIgnoreCase)))
            {
                //Sanitizing Invariant Abbreviated Day Names since there are OCR engines that add the delimiter
                _inferredDateTimeFormatInfo = DateTimeFormatInfo.InvariantInfo;
                return true;
            }


            if (base.IsAbbreviatedDayName(value))
            {
                _inferredDateTimeFormatInfo = _dateTimeFormatInfo;
                return true;
            }

            return false;
        }
    }
}
