/*
 * Builds a Bearer authorization header value from the provider's access token, or returns null
 * when the token is blank.
 */
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Extensions;

internal static class IUserIdentityProviderExtensions
{
    internal static async Task<string?> GetAuthorizationHeaderValueAsync(this IUserIdentityProvider service)
    {
        var token = await service.GetAccessTokenAsync(CancellationToken.None, false);

        if (string.IsNullOrWhiteSpace(token))
            return null;

        // ToString yields the scheme and token separated by a space.
        return new AuthenticationHeaderValue("Bearer", token).ToString();
    }
}
