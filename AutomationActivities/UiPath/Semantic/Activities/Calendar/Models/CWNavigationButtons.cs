/*
 * Groups previous and next buttons for stepping by month, year, or group of years.
 */
namespace UiPath.Semantic.Activities.Calendar.Models;

internal class CWNavigationButtons
{
    public CWNavigationButtonsPair Months { get; set; }

    public CWNavigationButtonsPair Years { get; set; }

    public CWNavigationButtonsPair GroupOfYears { get; set; }
}
