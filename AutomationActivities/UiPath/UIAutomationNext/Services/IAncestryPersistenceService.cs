using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Keeps the ancestry of the targets that a workflow found, so that a later search can look
    /// for them again by it.
    /// </summary>
    internal interface IAncestryPersistenceService
    {
        /// <summary>The ancestry kept for the target in the workflow, or null when none was.</summary>
        Task<TargetAnchorsNodeSelectorAttributes> LoadTargetAnchorsAncestryAsync(Guid workflowInstanceId, ITargetAnchorable target, CancellationToken token);
    }
}
