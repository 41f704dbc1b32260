using System.Threading.Tasks;
using UiPath.Activities.Api.Base;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// The signed-in user's access to the cloud services: tokens and the services' addresses.
    /// </summary>
    public interface IAccessProviderService
    {
        bool IsInitialized { get; }

        /// <summary>
        /// Hands the service the access that the host holds; until then it has none.
        /// </summary>
        void Initialize(IAccessProvider accessProvider);

        Task<bool> IsLoggedInAsync();

        Task<string> GetAiFabricAccessTokenAsync(bool refresh);

        /// <summary>
        /// The address of a service by its name, such as "Orchestrator".
        /// </summary>
        Task<string> GetResourceUrlAsync(string resourceName);

        Task<string> GetServicesBaseUrlAsync(bool defaultToProductionForOnPremise);

        Task<string> GetSemanticProxyUrlAsync();

        Task<string> GetQADOMUrlAsync();

        Task<string> GetScreenExtractUrlAsync();

        Task<string> GetActOnScreenUrlAsync();
    }
}
