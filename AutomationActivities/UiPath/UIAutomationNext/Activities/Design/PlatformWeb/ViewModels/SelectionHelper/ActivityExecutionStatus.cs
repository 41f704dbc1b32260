/*
 * The states of an activity run; NotExecuted is 0 and the default.
 */
namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels.SelectionHelper
{
    internal enum ActivityExecutionStatus
    {
        NotExecuted,
        NotSupported,
        InProgress,
        Successful,
        Failed
    }
}
