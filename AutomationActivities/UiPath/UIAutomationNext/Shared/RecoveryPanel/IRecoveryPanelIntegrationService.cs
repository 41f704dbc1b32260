/*
 * Contract for setting up recovery panel integration from the Studio workflow design API.
 */
using UiPath.Studio.Activities.Api;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel
{
    internal interface IRecoveryPanelIntegrationService
    {
        void Initialize(IWorkflowDesignApi designApi);
    }
}
