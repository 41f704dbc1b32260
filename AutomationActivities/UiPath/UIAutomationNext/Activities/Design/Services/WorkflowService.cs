/*
 * Gives access to Studio's workflow operations: highlighting an activity, or fetching its model
 * item, by workflow path and reference id. Initialize must run first to store the operations
 * service. Until then both calls do nothing, returning false or a completed task holding null.
 */
using System.Activities.Presentation.Model;
using System.Threading.Tasks;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.Workflow;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal class WorkflowService : IWorkflowService
    {
        private bool _initialized;
        private IWorkflowOperationsService _operationsService;

        public void Initialize(IWorkflowDesignApi workflowDesignApi)
        {
            _operationsService = workflowDesignApi.WorkflowOperationsService;
            // The flag is set after the service is stored, so a null workflowDesignApi throws
            // before the flag changes.
            _initialized = true;
        }

        public async Task<bool> HighlightActivity(string workflowRelativePath, string activityRefId)
        {
            if (!_initialized)
            {
                return false;
            }

            await Highlight(workflowRelativePath, activityRefId);
            // True means only that the highlight request was awaited, not that an activity was
            // found.
            return true;
        }

        public Task<ModelItem> GetModelItemAsync(string workflowRelativePath, string activityRefId)
        {
            if (!_initialized)
            {
                return Task.FromResult((ModelItem)null);
            }

            // The operations service's task is returned directly rather than awaited here.
            return _operationsService.GetModelItemByIdRef(workflowRelativePath, activityRefId);
        }

        private async Task Highlight(string workflowRelativePath, string activityRefId)
        {
            await _operationsService.HighlightActivityByIdRef(workflowRelativePath, activityRefId);
        }
    }
}
