/*
 * Navigation button group kinds numbered 0 to 2, with Months as the default.
 */
namespace UiPath.Semantic.Activities.Calendar.Models;

internal enum CWNavigationButtonsGroupType
{
    Months,
    Years,
    GroupOfYears
}
