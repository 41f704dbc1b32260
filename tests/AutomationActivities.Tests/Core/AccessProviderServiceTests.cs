using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Activities.Api.Base;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Core
{
    public class AccessProviderServiceTests
    {
        /// <summary>
        /// The host's access: addresses by resource name and one token.
        /// </summary>
        private class HostAccess : IAccessProvider
        {
            public Dictionary<string, string> Urls { get; } = new Dictionary<string, string>();

            public string Token { get; set; }

            /// <summary>
            /// The same token is returned whatever the scopes or refresh flag.
            /// </summary>
            public Task<string> GetAccessToken(string scopes, bool refresh, CancellationToken cancellationToken) => Task.FromResult(Token);

            /// <summary>
            /// An unknown resource name gives null.
            /// </summary>
            public Task<string> GetResourceUrl(string scope) => Task.FromResult(Urls.TryGetValue(scope, out var url) ? url : null);
        }

        [Fact]
        public async Task TheCloudServicesLieBesideOrchestrator()
        {
            var host = new HostAccess { Token = "token" };
            host.Urls["Orchestrator"] = "https://cloud.example/org/tenant/orchestrator_/";
            var service = new AccessProviderService();
            // Before Initialize there is no host, so the service is not logged in.
            Assert.False(await service.IsLoggedInAsync());

            service.Initialize(host);

            Assert.True(await service.IsLoggedInAsync());
            // The base URL is the Orchestrator address without its last segment and trailing
            // slash, so ".../org/tenant/orchestrator_/" gives ".../org/tenant". Other services are
            // paths under this base.
            Assert.Equal("https://cloud.example/org/tenant", await service.GetServicesBaseUrlAsync(false));
            Assert.Equal("https://cloud.example/org/tenant/semanticproxy_/api/", await service.GetSemanticProxyUrlAsync());
            Assert.Equal("https://cloud.example/org/tenant/semanticproxy_/api/agent-screen-extract", await service.GetScreenExtractUrlAsync());
        }

        [Fact]
        public async Task AnOrchestratorOnPremisesHasTheProductionServicesOnlyWhenAsked()
        {
            var host = new HostAccess();
            host.Urls["Orchestrator"] = "https://orchestrator.local";
            var service = new AccessProviderService();
            service.Initialize(host);

            // An address without an orchestrator_ segment gives no base URL unless production
            // services are asked for. Then an https address comes back.
            Assert.Null(await service.GetServicesBaseUrlAsync(false));
            Assert.Null(await service.GetQADOMUrlAsync());
            Assert.StartsWith("https://", await service.GetServicesBaseUrlAsync(true));
        }
    }
}
