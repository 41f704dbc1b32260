/*
 * Fetches the service dependency version from the Semantic HTTP client's "serviceVersion" endpoint
 * and keeps it in memory, so calls within an hour of the last fetch get the stored object without
 * a request.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services
{
    internal class ServiceDependenciesVersionService: IServiceDependenciesVersionService
    {
        private readonly IHttpClient _httpClient;
        private ServiceDependenciesVersion _dependenciesVersion;
        private DateTime _lastUpdated;

        public ServiceDependenciesVersionService(IHttpClientFactory clientFactory)
        {
            _httpClient = clientFactory.Get(HttpClientOptions.Semantic);
        }

        public Task<ServiceDependenciesVersion> GetAsync(CancellationToken token)
        {
            // Reuses the cached value only if one exists and is under an hour old; e.g. stored at
            // 10:00 UTC, a call at 10:59 reuses it, one at 11:00 fetches again.
            if(_dependenciesVersion!=null && (DateTime.UtcNow - _lastUpdated).TotalHours < 1)
                return Task.FromResult(_dependenciesVersion);
            return Task.Run(async () =>
            {
                var response = await _httpClient.GetAsync<ServiceDependenciesVersion>("serviceVersion", token);
                _dependenciesVersion = response;
                _lastUpdated = DateTime.UtcNow;
                return response;
            },token);
        }
    }
}
