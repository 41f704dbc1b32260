using System;
using System.Globalization;
using System.Linq;

namespace UiPath.UIAutomationNext.Utils
{
    /// <summary>
    /// Tells whether a word is a month or day name, in full or abbreviated, in one culture. The
    /// comparison ignores case.
    /// </summary>
    internal class DateTimeFormatHelper
    {
        protected readonly DateTimeFormatInfo _dateTimeFormatInfo;

        public DateTimeFormatHelper(DateTimeFormatInfo dateTimeFormatInfo)
        {
            _dateTimeFormatInfo = dateTimeFormatInfo;
        }

        public virtual bool IsFullMonthName(string value) => Contains(_dateTimeFormatInfo.MonthNames, value);

        public virtual bool IsAbbreviatedMonthName(string value) => Contains(_dateTimeFormatInfo.AbbreviatedMonthNames, value);

        public virtual bool IsFullDayName(string value) => Contains(_dateTimeFormatInfo.DayNames, value);

        public virtual bool IsAbbreviatedDayName(string value) => Contains(_dateTimeFormatInfo.AbbreviatedDayNames, value);

        private static bool Contains(string[] names, string value)
        {
            return !string.IsNullOrEmpty(value) && names.Any(name => string.Equals(name, value, StringComparison.OrdinalIgnoreCase));
        }
    }
}
