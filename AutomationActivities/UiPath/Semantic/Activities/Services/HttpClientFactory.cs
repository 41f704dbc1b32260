using System.Collections.Concurrent;
using System.Net.Http;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Makes the HTTP clients of the services. Get shares one client for each set of options;
/// CreateTransient makes a new one that the caller disposes. Clients for the semantic server send
/// their relative requests to the located server, and clients that sign in send the user's
/// access token.
/// </summary>
internal class HttpClientFactory : IHttpClientFactory
{
    private readonly IUserIdentityProvider _userIdentityProvider;
    private readonly ISemanticServerLocatorService _serverLocatorService;
    private readonly ITaggedLoggerFactory _loggerFactory;
    private readonly IOperationContextService _contextService;
    private readonly ConcurrentDictionary<HttpClientOptions, IHttpClient> _clients = new();

    public HttpClientFactory(
        IUserIdentityProvider userIdentityProvider,
        ISemanticServerLocatorService serverLocatorService,
        ITaggedLoggerFactory loggerFactory,
        IOperationContextService contextService)
    {
        _userIdentityProvider = userIdentityProvider;
        _serverLocatorService = serverLocatorService;
        _loggerFactory = loggerFactory;
        _contextService = contextService;
    }

    public IHttpClient Get(HttpClientOptions options)
    {
        return _clients.GetOrAdd(options, CreateTransient);
    }

    public IHttpClient CreateTransient(HttpClientOptions options)
    {
        HttpMessageHandler handler = new HttpClientHandler();
        if (options.RequiresAuthentication)
        {
            handler = new AuthorizationMessageHandler(_userIdentityProvider, options.RetryOnUnauthorized) { InnerHandler = handler };
        }

        return new HttpClientWrapper(new HttpClient(handler), _loggerFactory)
        {
            ServerLocatorService = options.UseSemanticServer ? _serverLocatorService as IServerLocatorService : null,
            ContextService = _contextService
        };
    }
}
