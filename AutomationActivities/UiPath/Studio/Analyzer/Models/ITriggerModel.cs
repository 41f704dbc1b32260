using UiPath.Api.Attributes;

namespace UiPath.Studio.Analyzer.Models;

/// <summary>
/// File trigger model interface
/// </summary>
[FeatureRequirement("LocalTriggersV1")]
public interface ITriggerModel
{
    /// <summary>
    /// Local trigger model which contains all local trigger data.
    /// </summary>
    ILocalTriggerModel? Local { get; set; }
    /// <summary>
    /// Start trigger model which contains all start trigger data.
    /// </summary>
    IStartTriggersModel? Start { get; set; }
    /// <summary>
    /// Integration trigger model which contains all integration trigger data.
    /// </summary>
    IIntegrationTriggerModel? Integration { get; set; }
    /// <summary>
    /// Verifies if the Model has all properties set to null.
    /// </summary>
    /// <returns>Returns true if Local, Start or Integration are set and false in other situations.</returns>
    bool HasAny();
}
