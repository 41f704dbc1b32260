/*
 * Describes a detected calendar widget: its available screens, navigation buttons, the month and
 * year it shows, month names, and maps from month, day and year numbers to UI nodes. The execution
 * extensions compare the shown month and year with the target date.
 */
using System.Collections.Generic;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Calendar.Models;

internal class CalendarWidget
{
    public CWScreenType ScreenType { get; init; }

    public CWNavigationButtons NavigationButtons { get; init; }

    public CWTransitionElement MonthOnCalendar { get; init; }

    public CWTransitionElement YearOnCalendar { get; init; }

    /// <summary>
    /// Defaults to empty so it is never null when left unset.
    /// </summary>
    public IEnumerable<string> MonthNames { get; init; } = System.Array.Empty<string>();

    public IDictionary<int, IUiNodeX> Months { get; init; }

    public IDictionary<int, IUiNodeX> Days { get; init; }

    public IDictionary<int, IUiNodeX> Years { get; init; }
}
