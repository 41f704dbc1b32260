/*
 * Immutable description of a date or time element and the part of a date it represents. It also
 * carries the format details and optional date bounds, which are kept as raw strings.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models
{
    internal class DateTimeInfo : IDateTimeInfo
    {
        /// <summary>
        /// IsFormatRequired defaults to true and both date bounds default to null, so callers pass
        /// only what differs.
        /// </summary>
        public DateTimeInfo(DateTimeType type, DateTimeComponentType componentType, SemaDateTimeFormatInfo formatInfo, bool isFormatRequired = true, string maxDate = null, string minDate = null)
        {
            Type = type;
            ComponentType = componentType;
            FormatInfo = formatInfo;
            IsFormatRequired = isFormatRequired;
            MaxDate = maxDate;
            MinDate = minDate;
        }

        public DateTimeType Type { get; }

        public DateTimeComponentType ComponentType { get; }

        public SemaDateTimeFormatInfo FormatInfo { get; }

        public bool IsFormatRequired { get; }

        public string MaxDate { get; }

        public string MinDate { get; }

        /// <summary>
        /// FormatInfo may be null, in which case the format prints as empty.
        /// </summary>
        public override string ToString() => $"Type={Type}, Component={ComponentType}, Format={FormatInfo?.Format}, MaxDate={MaxDate}, MinDate={MinDate}";
    }
}
