/*
 * Local trigger model: a friendly name from IActivityFriendlyName plus an identifier.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Analyzer.Models
{
    [FeatureRequirement(FeaturesSupport.LocalTriggersV1)]
    public interface ILocalTriggerModel : IActivityFriendlyName
    {
        string Id { get; }
    }
}
