using UiPath.Api.Attributes;

namespace UiPath.Studio.Analyzer.Models
{
    /// <summary>
    /// The integration triggers of a workflow, as <see cref="ITriggerModel"/> holds them.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.LocalTriggersV1)]
    public interface IIntegrationTriggerModel
    {
    }
}
