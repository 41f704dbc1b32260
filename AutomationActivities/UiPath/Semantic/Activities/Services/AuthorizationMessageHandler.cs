using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Signs each request in with the user's access token, unless the request brings its own. When
/// the server refuses the token and retrying is on, the token is renewed and the request is sent
/// once more.
/// </summary>
internal class AuthorizationMessageHandler : DelegatingHandler
{
    private const string AuthenticationScheme = "Bearer";
    private readonly IUserIdentityProvider _userIdentityProvider;
    private readonly bool _retryOnUnauthorized;

    public AuthorizationMessageHandler(IUserIdentityProvider userIdentityProvider, bool retryOnUnauthorized)
    {
        _userIdentityProvider = userIdentityProvider;
        _retryOnUnauthorized = retryOnUnauthorized;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (request.Headers.Authorization is not null)
        {
            return await base.SendAsync(request, cancellationToken);
        }

        request.Headers.Authorization = new AuthenticationHeaderValue(AuthenticationScheme, await _userIdentityProvider.GetAccessTokenAsync(cancellationToken, false));
        var response = await base.SendAsync(request, cancellationToken);
        if (response.StatusCode != HttpStatusCode.Unauthorized || !_retryOnUnauthorized)
        {
            return response;
        }

        response.Dispose();
        request.Headers.Authorization = new AuthenticationHeaderValue(AuthenticationScheme, await _userIdentityProvider.GetAccessTokenAsync(cancellationToken, true));
        return await base.SendAsync(request, cancellationToken);
    }
}
