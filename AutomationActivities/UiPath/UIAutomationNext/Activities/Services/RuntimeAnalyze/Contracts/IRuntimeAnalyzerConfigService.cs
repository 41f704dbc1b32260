/*
 * Contract that receives an executor runtime through Initialize and returns the AI robot
 * configuration asynchronously.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.Robot.Activities.Api;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    internal interface IRuntimeAnalyzerConfigService
    {
        void Initialize(IExecutorRuntime executorRuntime);

        /// <summary>
        /// Get Config
        /// </summary>
        Task<AiRobotConfiguration> GetAIRobotConfig();
    }
}
