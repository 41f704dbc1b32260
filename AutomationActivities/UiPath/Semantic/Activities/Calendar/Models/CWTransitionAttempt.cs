/*
 * Flags recording transitions; e.g. DaysToMonths | MonthsToYears gives 5, and None is 0.
 */
using System;

namespace UiPath.Semantic.Activities.Calendar.Models;

[Flags]
internal enum CWTransitionAttempt
{
    None = 0,
    DaysToMonths = 1,
    DaysToYears = 2,
    MonthsToYears = 4
}
