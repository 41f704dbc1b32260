/*
 * Sets up design-time services when the workflow designer hands over its API. In a browser host it
 * first starts the logger with debug, trace and sync processors. It then runs the shared and
 * object-repository registrations. Last, it registers the Orchestrator configuration as a
 * singleton built from the API's access provider.
 */
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.OnlineServices;
using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design
{
    internal class PortableRegisterWorkflowDesignApi
    {
        public void Initialize(IWorkflowDesignApi api)
        {
            // Only browser hosts start logging here; desktop hosts skip this block.
            if (PlatformInfo.Instance.IsBrowser)
            {
                Log.Instance
                    .RegisterDebugLogger()
                    .RegisterTraceLogger()
                    .RegisterSyncProcessor()
                    .Start();
            }

            SharedRegisterWorkflowDesignApi.Register(api);
            ViewModels.ObjectRepository.PortableBaseObjectRepositoryViewModel.Register(api);

            ServiceResolver.Register(register =>
            {
                register.RegisterSingleton<IOrchestratorConfiguration>(_ => new OrchestratorConfigurationService(api.AccessProvider));
            });
        }
    }
}
