using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UiPath.Robot.Activities.Api;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

/// <summary>
/// The healing agent configuration that the server serves, its strategies read by name; the
/// governance of the run can switch the analysis or the recovery off, and a configuration that
/// can't be read leaves the defaults.
/// </summary>
internal class RuntimeAnalyzerConfigService : IRuntimeAnalyzerConfigService
{
    private static readonly JsonSerializer s_serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new A4RConfigConverter() } });

    private readonly IServerConfigurationService _serverConfigurationService;
    private readonly IA4RRuntimeGovernanceService _governanceService;
    private readonly ITaggedLogger _logger;

    public RuntimeAnalyzerConfigService(IEnvironmentService environmentService, IRuntimeProjectSettingsService projectSettingsService,
        IFileSystemService fileSystemService, IServerConfigurationService serverConfigurationService,
        IA4RRuntimeGovernanceService governanceService, ITaggedLoggerFactory loggerFactory)
    {
        _serverConfigurationService = serverConfigurationService;
        _governanceService = governanceService;
        _logger = loggerFactory.Create<RuntimeAnalyzerConfigService>();
    }

    /// <summary>
    /// Nothing of the run is needed: the configuration comes from the server.
    /// </summary>
    public void Initialize(IExecutorRuntime executorRuntime)
    {
    }

    public async Task<AiRobotConfiguration> GetAIRobotConfig()
    {
        var config = new AiRobotConfiguration();
        try
        {
            var json = await _serverConfigurationService.GetAsync<JObject>(ServerConfigurationKey.HealingAgentConfig, CancellationToken.None);
            config = json.HasValues ? json.ToObject<AiRobotConfiguration>(s_serializer) : config;
        }
        catch (Exception e)
        {
            _logger.Error?.Write($"Failed to read the healing agent configuration: {e}");
        }

        if (_governanceService?.IsInitialized != true)
        {
            return config;
        }

        return config with
        {
            AnalysisConfig = config.AnalysisConfig with { Enabled = await _governanceService.IsAnalysisAllowed() == false ? false : config.AnalysisConfig.Enabled },
            RecoveryConfig = config.RecoveryConfig with { Enabled = await _governanceService.IsHealingAllowed() == false ? false : config.RecoveryConfig.Enabled }
        };
    }
}
