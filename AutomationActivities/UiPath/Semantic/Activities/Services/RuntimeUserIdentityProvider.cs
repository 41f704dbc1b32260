/*
 * Adapts the activities access provider service to the user identity provider contract. Each call
 * passes only its forceRefresh flag to the injected service and returns that service's task
 * unchanged, so any refresh behaviour belongs to that service.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

internal class RuntimeUserIdentityProvider : IUserIdentityProvider
{
    private readonly IActivitiesAccessProviderService _activitiesAccessProviderService;

    public RuntimeUserIdentityProvider(IActivitiesAccessProviderService accessProviderService)
    {
        _activitiesAccessProviderService = accessProviderService;
    }

    public Task<string> GetAccessTokenAsync(CancellationToken token, bool forceRefresh) =>
        _activitiesAccessProviderService.GetAccessTokenAsync(forceRefresh);

    public Task<UserInfo> GetUserInfoAsync(CancellationToken token, bool forceRefresh) =>
        _activitiesAccessProviderService.GetUserInfoAsync(forceRefresh);
}
