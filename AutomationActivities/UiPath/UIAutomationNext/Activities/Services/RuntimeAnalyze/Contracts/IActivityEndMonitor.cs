using UiPath.UIAutomationNext.Exceptions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    /// <summary>
    /// Used by the activities that never fail
    /// </summary>
    internal interface IActivityEndMonitor
    {
        /// <summary>
        /// Called once the activity has finished, which is why it has no search result to inspect
        /// and returns nothing.
        /// </summary>
        void ActivityEnd(ActivityRuntimeContext runtimeData, CancellationToken token);
    }
}
