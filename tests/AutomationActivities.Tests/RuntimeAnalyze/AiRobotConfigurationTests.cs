using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.RuntimeAnalyze
{
    public class AiRobotConfigurationTests
    {
        /// <summary>
        /// The server's answer for the healing agent configuration.
        /// </summary>
        private class Server : IServerConfigurationService
        {
            private readonly string _healingAgentConfig;

            public Server(string healingAgentConfig) => _healingAgentConfig = healingAgentConfig;

            public void Initialize(bool isIntegrated)
            {
            }

            public Task<string> GetPatternsAsync(ServerConfigurationPatternsKey key, CancellationToken token) => Task.FromResult(string.Empty);

            /// <summary>
            /// The JSON is parsed only for HealingAgentConfig; every other key gets a fresh default
            /// object.
            /// </summary>
            public Task<T> GetAsync<T>(ServerConfigurationKey key, CancellationToken token) where T : class, new() =>
                Task.FromResult(key == ServerConfigurationKey.HealingAgentConfig ? JObject.Parse(_healingAgentConfig) as T : new T());
        }

        private class Governance : IA4RRuntimeGovernanceService
        {
            /// <summary>
            /// Null means governance gives no ruling. False turns analysis off even when the
            /// configuration enables it.
            /// </summary>
            public bool? AnalysisAllowed { get; set; }

            public void Initialize(IActivityContextWrapper context)
            {
            }

            public bool IsInitialized => true;

            public bool IsSupported => true;

            public Task<bool?> IsAnalysisAllowed() => Task.FromResult(AnalysisAllowed);

            public Task<bool?> IsHealingAllowed() => Task.FromResult<bool?>(null);

            public Task<bool?> IsScreenshotAllowed() => Task.FromResult<bool?>(null);

            public Task<bool> IsAllowedAsync(IActivityGovernanceData governanceData, CancellationToken token) => Task.FromResult(true);
        }

        private static RuntimeAnalyzerConfigService Service(string json, Governance governance = null) =>
            new RuntimeAnalyzerConfigService(null, null, null, new Server(json), governance ?? new Governance(), new TaggedLoggerFactory(LogLevel.Off));

        [Fact]
        public async Task StrategySettingsAreReadByNameAndTheRestKeepTheirDefaults()
        {
            // The single-quoted JSON is accepted by JObject.Parse.
            var config = await Service(@"{
                'RetryCount': 1,
                'AnalysisConfig': { 'Enabled': true, 'StrategyConfigs': [
                    { 'Name': 'externalnormalappcoverstargetconfig', 'Enabled': false },
                    { 'Name': 'FindAlternativeFuzzyTargetStrategyConfig', 'TextAttributes': [ 'name' ] } ] },
                'RecoveryConfig': { 'StrategyConfigs': [ { 'Name': 'ClosePopupRecoveryConfig', 'Enabled': false } ] }
            }", new Governance { AnalysisAllowed = false }).GetAIRobotConfig();

            Assert.Equal(1, config.RetryCount);
            // Governance's false overrides "Enabled": true in the configuration.
            Assert.False(config.AnalysisConfig.Enabled);
            Assert.False(config.GetStrategyConfig<ExternalNormalAppCoversTargetConfig>().Enabled);
            Assert.Contains("name", config.GetStrategyConfig<FindAlternativeFuzzyTargetStrategyConfig>().TextAttributes);
            Assert.False(config.GetStrategyConfig<ClosePopupRecoveryConfig>().Enabled);
            // Not named in the JSON, so it keeps its default of enabled.
            Assert.True(config.GetStrategyConfig<DesktopAppModalPopupConfig>().Enabled);
        }

        [Theory]
        [InlineData("{ 'Enabled': false }")]
        [InlineData("{ 'Name': 'NoSuchConfig', 'Enabled': false }")]
        public async Task AConfigurationWithAStrategyOfNoKnownNameLeavesTheDefaults(string strategy)
        {
            // One strategy without a known name discards the whole answer, not just that entry.
            // RetryCount falls back from 1 to 3 and no strategy configs remain.
            var config = await Service("{ 'RetryCount': 1, 'AnalysisConfig': { 'StrategyConfigs': [ " + strategy + " ] } }").GetAIRobotConfig();

            Assert.Equal(3, config.RetryCount);
            Assert.Empty(config.AnalysisConfig.StrategyConfigs);
        }
    }
}
