/*
 * Lists the display states for matches; None comes first, so it is the default.
 */
namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal enum ShowMatchesState
    {
        None,
        Loading,
        Show
    }
}
