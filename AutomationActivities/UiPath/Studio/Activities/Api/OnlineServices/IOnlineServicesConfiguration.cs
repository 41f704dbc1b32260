/*
 * Groups the Orchestrator and StudioWeb configuration views, each of which registers its own
 * change observers.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.OnlineServices
{
    [FeatureRequirement("OnlineServicesConfigurationv1")]
    public interface IOnlineServicesConfiguration
    {
        IOrchestratorConfiguration Orchestrator { get; }

        IStudioWebConfiguration StudioWeb { get; }
    }
}
