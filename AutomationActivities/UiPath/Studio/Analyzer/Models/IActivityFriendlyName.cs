/*
 * Exposes a human-readable name; ILocalTriggerModel extends it with an identifier.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Analyzer.Models
{
    [FeatureRequirement(FeaturesSupport.LocalTriggersV1)]
    public interface IActivityFriendlyName
    {
        string FriendlyName { get; }
    }
}
