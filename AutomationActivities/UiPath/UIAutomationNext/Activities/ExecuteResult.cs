/*
 * Execution outcome: ok, failed, canceled or aborted.
 */
namespace UiPath.UIAutomationNext.Activities
{
    internal enum ExecuteResult
    {
        Ok,
        Failed,
        Canceled,
        Abort
    }
}
