/*
 * Pairs a numeric value shown on the calendar, such as a month or year, with its element.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Calendar.Models;

internal class CWTransitionElement
{
    public int Value { get; init; }

    public IRawUiNodeElement Element { get; init; }
}
