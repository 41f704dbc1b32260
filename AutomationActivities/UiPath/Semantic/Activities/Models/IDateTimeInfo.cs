/*
 * Date/time metadata for an element: its type, component, format info, whether a format is
 * required, and minimum and maximum dates as strings.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models;

internal interface IDateTimeInfo
{
    DateTimeType Type { get; }
    DateTimeComponentType ComponentType { get; }

    SemaDateTimeFormatInfo FormatInfo { get; }

    bool IsFormatRequired { get; }

    string MaxDate { get; }
    string MinDate { get; }
}
