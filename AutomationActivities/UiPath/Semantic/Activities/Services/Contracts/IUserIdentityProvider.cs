using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IUserIdentityProvider
{
    /// <summary>
    /// Here forceRefresh has no default and follows the token, unlike in GetUserInfoAsync.
    /// </summary>
    Task<string> GetAccessTokenAsync(CancellationToken token, bool forceRefresh);
    Task<UserInfo> GetUserInfoAsync(CancellationToken token = default, bool forceRefresh = false);
}
