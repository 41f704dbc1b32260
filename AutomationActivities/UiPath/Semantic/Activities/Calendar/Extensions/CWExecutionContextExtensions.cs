/*
 * Decides which calendar screens (years, months, days) still need to run for a target date and
 * computes how far and in which direction to move from the month shown to the target month. The
 * screen checks combine the widget's ScreenType flags with the month and year it currently shows.
 * GetNavigationData merges the year and month offsets into one count of months. The transition
 * checks read bit flags stored in CWTransitionAttempts.
 */
using UiPath.Semantic.Activities.Calendar.Models;

namespace UiPath.Semantic.Activities.Calendar.Extensions;

internal static class CWExecutionContextExtensions
{
    public static bool ShouldExecuteYearsScreen(this CWExecutionContext context)
    {
        // Runs only if the widget has a years screen and either no year is shown or the shown year
        // differs from the target; a null Date gives -1, which always differs.
        return context.CalendarWidget.ScreenType.HasFlag(CWScreenType.Years)
            && (context.CalendarWidget.YearOnCalendar is not { } || context.GetYear() != context.CalendarWidget.YearOnCalendar.Value);
    }

    public static bool ShouldExecuteMonthsScreen(this CWExecutionContext context)
    {
        // Beyond the flag, runs when no month is shown, when the combined month offset is nonzero,
        // or when a caller has set IsMonthsScreenExecutionRequired.
        return context.CalendarWidget.ScreenType.HasFlag(CWScreenType.Months)
            && (
                context.CalendarWidget.MonthOnCalendar is not { }
                || (context.GetNavigationData().Difference != 0 || context.IsMonthsScreenExecutionRequired)
            );
    }

    public static bool ShouldExecuteDaysScreen(this CWExecutionContext context)
    {
        return context.CalendarWidget.ScreenType.HasFlag(CWScreenType.Days);
    }

    public static bool IsTransitDaysToMonthsAttempted(this CWExecutionContext context)
    {
        return context.CWTransitionAttempts.HasFlag(CWTransitionAttempt.DaysToMonths);
    }

    public static bool IsTransitDaysToYearsAttempted(this CWExecutionContext context)
    {
        return context.CWTransitionAttempts.HasFlag(CWTransitionAttempt.DaysToYears);
    }

    public static bool IsTransitMonthsToYearsAttempted(this CWExecutionContext context)
    {
        return context.CWTransitionAttempts.HasFlag(CWTransitionAttempt.MonthsToYears);
    }

    public static NavigationData GetNavigationData(this CWExecutionContext context)
    {
        var monthNavigationData = context.GetMonthNavigationData();
        var yearNavigationData = context.GetYearNavigationData();

        // When the year and month directions disagree, the month offset is subtracted. Example:
        // target Feb 2024, shown Nov 2023: years 1 Right, months 9 Left, so 12 - 9 = 3 months
        // Right.
        var multiplier = (yearNavigationData.Difference == 0 || yearNavigationData.Direction == monthNavigationData.Direction) ? 1 : -1;
        // The year direction wins whenever the years differ, because a whole year outweighs any
        // month offset; otherwise the month direction is used.
        var direction = yearNavigationData.Difference == 0
            ? monthNavigationData.Direction
            : yearNavigationData.Direction;

        return new NavigationData
        {
            Difference = yearNavigationData.Difference * 12 + multiplier * monthNavigationData.Difference,
            Direction = direction
        };
    }

    /// <summary>
    /// Requires YearOnCalendar to be set, since its Value is read directly; equal years yield
    /// Difference 0 with direction Right.
    /// </summary>
    public static NavigationData GetYearNavigationData(this CWExecutionContext context)
    {
        return new NavigationData
        {
            Difference = System.Math.Abs(context.GetYear() - context.CalendarWidget.YearOnCalendar.Value),
            Direction = context.GetYear() < context.CalendarWidget.YearOnCalendar.Value
                ? CWNavigateDirection.Left
                : CWNavigateDirection.Right
        };
    }

    /// <summary>
    /// Like the year version, this needs MonthOnCalendar to be set; Left means the target month
    /// number is below the shown one.
    /// </summary>
    private static NavigationData GetMonthNavigationData(this CWExecutionContext context)
    {
        return new NavigationData
        {
            Difference = System.Math.Abs(context.GetMonth() - context.CalendarWidget.MonthOnCalendar.Value),
            Direction = context.GetMonth() < context.CalendarWidget.MonthOnCalendar.Value
                ? CWNavigateDirection.Left
                : CWNavigateDirection.Right
        };
    }
}
