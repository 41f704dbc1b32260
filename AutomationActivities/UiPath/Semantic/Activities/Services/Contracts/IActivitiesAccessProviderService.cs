/*
 * Declares asynchronous retrieval of an access token string and a UserInfo, each taking a refresh
 * flag.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IActivitiesAccessProviderService
{
    Task<string> GetAccessTokenAsync(bool refresh);

    Task<UserInfo> GetUserInfoAsync(bool refresh);
}
