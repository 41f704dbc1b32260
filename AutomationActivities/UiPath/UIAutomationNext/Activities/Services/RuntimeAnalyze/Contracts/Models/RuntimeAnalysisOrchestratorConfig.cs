/*
 * Holds two nullable flags read from JSON; null means the property was absent or explicitly null.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts.Models
{
    internal class RuntimeAnalysisOrchestratorConfig
    {
        [JsonProperty("orchestratorEnableHeal")]
        public bool? OrchestratorEnableHeal { get; set; }

        [JsonProperty("orchestratorEnableAnalysis")]
        public bool? OrchestratorEnableAnalysis { get; set; }
    }
}
