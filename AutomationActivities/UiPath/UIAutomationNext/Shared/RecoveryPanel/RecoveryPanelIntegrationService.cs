/*
 * Registers the recovery panel implementation as an AI robot client when the design API exposes an
 * AI robot service. Initialize first fills the request-type cache from this assembly, then
 * resolves the panel implementation from the resolver. It passes the project id only when the
 * "ProjectPropertiesV4" feature is present, and registers the implementation last.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.AiRobot;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.Implementation;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel
{
    internal class RecoveryPanelIntegrationService : IRecoveryPanelIntegrationService
    {
        private readonly IServiceResolver _serviceResolver;

        public RecoveryPanelIntegrationService(IServiceResolver serviceResolver)
        {
            _serviceResolver = serviceResolver;
        }

        public void Initialize(IWorkflowDesignApi designApi)
        {
            // Without an AI robot service there is nothing to register with, so the method returns
            // before filling the cache or resolving the implementation.
            if (designApi.AiRobotService == null)
            {
                return;
            }

            RequestTypeProvider.Instance.FillCache(Assembly.GetExecutingAssembly());

            var recoveryPanelImpl = _serviceResolver.Get<IRecoveryPanelImpl>();

            if (designApi.HasFeature("ProjectPropertiesV4"))
            {
                recoveryPanelImpl.SetProjectId(GetProjectId(designApi));
            }

            designApi.AiRobotService.RegisterAiRobotClient(recoveryPanelImpl);
        }

        /// <summary>
        /// Keeping the ProjectPropertiesService access in its own non-inlined method keeps it out
        /// of Initialize's body, so that access is compiled only when the method is called after
        /// the feature check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetProjectId(UiPath.Studio.Activities.Api.IWorkflowDesignApi designApi)
        {
            return designApi.ProjectPropertiesService.GetProjectId();
        }
    }
}
