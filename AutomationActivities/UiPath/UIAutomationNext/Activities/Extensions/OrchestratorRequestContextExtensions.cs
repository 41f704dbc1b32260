/*
 * Builds an OrchestratorContext from the workflow runtime's Orchestrator and robot settings. It
 * throws OrchestratorNotConnectedException only when both the configuration URL and the robot key
 * are blank.
 */
using System;
using UiPath.Activities.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Orchestrator.Rest;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class OrchestratorRequestContextExtensions
    {
        public static OrchestratorContext CreateOrchestratorContext(
            this IActivityContextWrapper context)
        {
            var workflowRuntime = context.GetExtension<IWorkflowRuntime>();
            var configurationUrl = workflowRuntime?.OrchestratorSettings?.ConfigurationUrl?.Trim('/');
            // Null when the runtime or its robot settings are missing.
            var robotKey = workflowRuntime?.RobotSettings?.RobotId.ToString();

            // Either value alone is enough to continue, so the context may carry a null URL or a
            // null robot key.
            if (string.IsNullOrWhiteSpace(configurationUrl) && string.IsNullOrWhiteSpace(robotKey))
            {
                throw new OrchestratorNotConnectedException();
            }

            return new OrchestratorContext
            {
                AccessProvider = context.CreateAccessProvider(),
                DefaultHeaders = workflowRuntime.OrchestratorSettings?.GetHeaders(),
                OrchestratorUri = configurationUrl,
                RobotKey = robotKey
            };
        }
    }
}
