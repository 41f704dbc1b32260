/*
 * Whether a busy state covers the whole workflow or one activity.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Enums
{
    internal enum BusyScope
    {
        Workflow,

        Activity
    }
}
