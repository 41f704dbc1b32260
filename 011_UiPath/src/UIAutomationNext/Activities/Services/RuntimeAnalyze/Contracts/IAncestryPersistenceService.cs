using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    /// <summary>
    /// Keeps the ancestry of the targets that a workflow found, so that a later run can look for
    /// them again by it.
    /// </summary>
    internal interface IAncestryPersistenceService
    {
        /// <summary>The ancestry saved for the target in the workflow, or null when none was.</summary>
        Task<TargetAnchorsNodeSelectorAttributes> LoadTargetAnchorsAncestryAsync(Guid workflowInstanceId, ITargetAnchorable target, CancellationToken token);
    }
}
