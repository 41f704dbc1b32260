/*
 * Wires the recovery panel services into the design-time container, gated by feature flags. With
 * "AiRobotV1", it registers singletons for the panel implementation, the integration service, the
 * workflow service and the recommendation handlers through the supplied registration callback. It
 * then resolves the integration service and initializes it. Independently, "WorkflowOperationsV3"
 * initializes whatever IWorkflowService the resolver returns.
 */
using System;
using System.Runtime.CompilerServices;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.RecommendationHandlers;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.Implementation;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.MessageHandlers;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel
{
    internal static class RecoveryPanelServiceRegister
    {
        public static void Initialize(
            IWorkflowDesignApi designApi,
            IServiceResolver resolver,
            Action<Action<IServiceRegister>> serviceRegister
        )
        {
            if (designApi.HasFeature("AiRobotV1"))
            {
                RegisterRecoveryPanelServices(designApi, resolver, serviceRegister);
            }

            if (designApi.HasFeature("WorkflowOperationsV3"))
            {
                // This runs after any registration above, so with both features present it can
                // reach the workflow service singleton registered there; the null-conditional
                // skips initialization when the resolver yields null.
                resolver.Get<IWorkflowService>()?.Initialize(designApi);
            }
        }

        /// <summary>
        /// Kept non-inlined so the registration code and the types it references sit in a separate
        /// method that is compiled only when the "AiRobotV1" check passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RegisterRecoveryPanelServices(
            IWorkflowDesignApi designApi,
            IServiceResolver resolver,
            Action<Action<IServiceRegister>> serviceRegister)
        {
            serviceRegister.Invoke(register =>
                {
                    // Each factory receives the resolver r, so dependencies are resolved when the
                    // singleton is first requested, not at registration time; the window service
                    // is passed as a lazy reference and is resolved only when used.
                    register.RegisterSingleton<IRecoveryPanelImpl>(r => new RecoveryPanelImpl(
                        r.Get<IWorkflowService>(),
                        r.Get<ITaggedLoggerFactory>(),
                        r.GetLazy<IWindowService>(),
                        r.Get<IRecommendationHandlerCollection>(),
                        r.Get<RecoveryPanelMessageHandlers>(),
                        r.Get<IDispatcherService>(),
                        r.Get<IUIATelemetryService>()
                    ));
                    register.RegisterSingleton<IRecoveryPanelIntegrationService>(r =>
                        new RecoveryPanelIntegrationService(r));
                    register.RegisterSingleton<IWorkflowService>(_ => new WorkflowService());
                    RegisterRecommendationHandlers.Register(register);
                }
            );

            // This must come after the registration callback because it resolves the integration
            // service registered inside it.
            resolver.Get<IRecoveryPanelIntegrationService>().Initialize(designApi);
        }
    }
}
