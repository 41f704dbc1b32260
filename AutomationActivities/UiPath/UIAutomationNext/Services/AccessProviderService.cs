using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Activities.Api.Base;
using UiPath.Semantic.Activities.Services;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The signed-in user's access, as the host's access provider hands it: tokens and the
    /// services' addresses by their resource names. The cloud services sit beside Orchestrator,
    /// under its organization and tenant; the semantic services under the semantic proxy's API.
    /// Before it is initialized, or when the host has no access, there is no token and no address.
    /// </summary>
    internal class AccessProviderService : Contracts.IAccessProviderService
    {
        private const string AiFabricScope = "AiFabric";
        private const string OrchestratorResource = "Orchestrator";
        private const string OrchestratorPath = "/orchestrator_";
        private const string ScreenExtractEndpoint = "agent-screen-extract";
        private const string ActOnScreenEndpoint = "agent-act-on-screen";

        private IAccessProvider _accessProvider;

        public bool IsInitialized => _accessProvider != null;

        public void Initialize(IAccessProvider accessProvider) => _accessProvider = accessProvider;

        public async Task<bool> IsLoggedInAsync() => await GetAiFabricAccessTokenAsync(false) != null;

        public Task<string> GetAiFabricAccessTokenAsync(bool refresh) =>
            _accessProvider?.GetAccessToken(AiFabricScope, refresh, CancellationToken.None) ?? Task.FromResult<string>(null);

        public Task<string> GetResourceUrlAsync(string resourceName) =>
            _accessProvider?.GetResourceUrl(resourceName) ?? Task.FromResult<string>(null);

        /// <summary>
        /// Orchestrator's address less its own path; an Orchestrator on premises has no cloud
        /// services beside it, so the production ones are taken when asked, else none.
        /// </summary>
        public async Task<string> GetServicesBaseUrlAsync(bool defaultToProductionForOnPremise)
        {
            var orchestratorUrl = (await GetResourceUrlAsync(OrchestratorResource))?.TrimEnd('/');
            if (orchestratorUrl?.EndsWith(OrchestratorPath, StringComparison.OrdinalIgnoreCase) == true)
            {
                return orchestratorUrl.Substring(0, orchestratorUrl.Length - OrchestratorPath.Length);
            }

            if (orchestratorUrl == null || !defaultToProductionForOnPremise)
            {
                return null;
            }

            var production = HttpClientUtils.GetProxyUrl(Semantic.Activities.Enums.EnvironmentVersion.Production);
            return production.Substring(0, production.Length - HttpClientUtils.ServicePath.Length);
        }

        public async Task<string> GetSemanticProxyUrlAsync()
        {
            var baseUrl = await GetServicesBaseUrlAsync(false);
            return baseUrl == null ? null : baseUrl + HttpClientUtils.ServicePath;
        }

        public Task<string> GetQADOMUrlAsync() => GetSemanticEndpointUrlAsync(ProxyEndpoints.QuestionAnswer);

        public Task<string> GetScreenExtractUrlAsync() => GetSemanticEndpointUrlAsync(ScreenExtractEndpoint);

        public Task<string> GetActOnScreenUrlAsync() => GetSemanticEndpointUrlAsync(ActOnScreenEndpoint);

        private async Task<string> GetSemanticEndpointUrlAsync(string endpoint)
        {
            var proxyUrl = await GetSemanticProxyUrlAsync();
            return proxyUrl == null ? null : proxyUrl + endpoint;
        }
    }
}
