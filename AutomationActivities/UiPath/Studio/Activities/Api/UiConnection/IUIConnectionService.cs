using System.Threading.Tasks;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.UiConnection
{
    /// <summary>
    /// The returned string is the id of the selected binding.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.UIConnectionServiceV1)]
    public interface IUIConnectionService
    {
        /// <summary>
        /// Starts a connection with the connectors service for a certain application endpoint.
        /// </summary>
        /// <param name="args">The connection arguments.</param>
        /// <returns>the selected binding id.</returns>
        Task<string> StartAsync(ConnectionStartArgs args);
    }
}
