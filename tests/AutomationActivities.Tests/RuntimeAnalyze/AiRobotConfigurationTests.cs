using Newtonsoft.Json;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using Xunit;

namespace AutomationActivities.Tests.RuntimeAnalyze
{
    public class AiRobotConfigurationTests
    {
        private static AiRobotConfiguration Read(string json) =>
            JsonConvert.DeserializeObject<AiRobotConfiguration>(json, new A4RConfigConverter());

        [Fact]
        public void StrategySettingsAreReadByNameAndTheRestKeepTheirDefaults()
        {
            var config = Read(@"{
                'RetryCount': 1,
                'AnalysisConfig': { 'StrategyConfigs': [
                    { 'Name': 'externalnormalappcoverstargetconfig', 'Enabled': false },
                    { 'Name': 'FindAlternativeFuzzyTargetStrategyConfig', 'TextAttributes': [ 'name' ] } ] },
                'RecoveryConfig': { 'StrategyConfigs': [ { 'Name': 'ClosePopupRecoveryConfig', 'Enabled': false } ] }
            }");

            Assert.Equal(1, config.RetryCount);
            Assert.False(config.GetStrategyConfig<ExternalNormalAppCoversTargetConfig>().Enabled);
            Assert.Contains("name", config.GetStrategyConfig<FindAlternativeFuzzyTargetStrategyConfig>().TextAttributes);
            Assert.False(config.GetStrategyConfig<ClosePopupRecoveryConfig>().Enabled);
            Assert.True(config.GetStrategyConfig<DesktopAppModalPopupConfig>().Enabled);
        }

        [Theory]
        [InlineData("{ 'Enabled': false }")]
        [InlineData("{ 'Name': 'NoSuchConfig' }")]
        public void AStrategyOfNoKnownNameIsRefused(string strategy)
        {
            Assert.Throws<JsonSerializationException>(() => Read("{ 'AnalysisConfig': { 'StrategyConfigs': [ " + strategy + " ] } }"));
        }
    }
}
