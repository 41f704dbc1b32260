/*
 * Holds the previous and next elements for one navigation step size.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Calendar.Models;

internal class CWNavigationButtonsPair
{
    public IRawUiNodeElement Prev { get; init; }

    public IRawUiNodeElement Next { get; init; }
}
