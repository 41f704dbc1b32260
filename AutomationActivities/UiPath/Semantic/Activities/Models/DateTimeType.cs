/*
 * Kinds of date/time inputs, from components to standard types and date ranges. None is zero.
 */
namespace UiPath.Semantic.Activities.Models;

internal enum DateTimeType
{
    None = 0,
    Component,
    Date,
    DateStandardType,
    TimeStandardType,
    WeekStandardType,
    MonthStandardType,
    DatetimeLocalStandardType,
    DateRange
}
