/*
 * Number of steps and direction needed to move the calendar; as a record it compares by value.
 */
namespace UiPath.Semantic.Activities.Calendar.Models;

internal record NavigationData
{
    public int Difference { get; init; }

    public CWNavigateDirection Direction { get; init; }
}
