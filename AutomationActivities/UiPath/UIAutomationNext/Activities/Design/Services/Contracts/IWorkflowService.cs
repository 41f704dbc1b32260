/*
 * Declares a service that receives an IWorkflowDesignApi through Initialize. It then finds
 * activities by workflow relative path and activity reference id, and either highlights one or
 * returns its ModelItem.
 */
using System.Activities.Presentation.Model;
using System.Threading.Tasks;
using UiPath.Studio.Activities.Api;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IWorkflowService
    {
        void Initialize(IWorkflowDesignApi workflowDesignApi);
        Task<bool> HighlightActivity(string workflowRelativePath, string activityRefId);
        Task<ModelItem> GetModelItemAsync(string workflowRelativePath, string activityRefId);
    }
}
