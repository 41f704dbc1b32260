using Newtonsoft.Json;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// The configuration of the activities: the defaults of every section, with what the JSON
/// fragments merged into it change. One shared instance; Refresh goes back to the defaults.
/// </summary>
internal class ActivitiesConfigService : IConfigService
{
    public static ActivitiesConfigService Instance { get; } = new ActivitiesConfigService();

    private Config _config = new Config();

    public bool IsDebugModeEnabled => _config.Settings.EnableDebugMode;

    public bool IsExecutionCacheEnabled => _config.Settings.EnableExecutionCache;

    public Config Get() => _config;

    public Config MergeWith(string jsonConfig)
    {
        if (!string.IsNullOrWhiteSpace(jsonConfig))
        {
            JsonConvert.PopulateObject(jsonConfig, _config);
        }

        return _config;
    }

    public void Refresh() => _config = new Config();
}
