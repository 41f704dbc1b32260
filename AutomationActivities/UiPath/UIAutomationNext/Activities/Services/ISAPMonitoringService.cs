using System.Threading;
using System.Threading.Tasks;
using UiPath.Activities.Contracts;
using UiPath.Robot.Activities.Api;

namespace UiPath.UIAutomationNext.Activities.Services
{
    /// <summary>
    /// Monitors the SAP sessions that the activities work in, for the runtime data collection.
    /// </summary>
    internal interface ISAPMonitoringService
    {
        void Initialize(IExecutorRuntime executorRuntime, IWorkflowRuntime workflowRuntime);

        Task FlushAsync(CancellationToken token);
    }
}
