namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// How a client from the HTTP client factory talks to its server: whether its relative requests
/// go to the semantic server, whether it signs its requests in, and whether it signs in again and
/// retries when the server refuses it.
/// </summary>
internal record HttpClientOptions
{
    public static HttpClientOptions Default { get; } = new();

    public static HttpClientOptions Semantic { get; } = new() { UseSemanticServer = true };

    public static HttpClientOptions NoAuthorization { get; } = new() { RequiresAuthentication = false, RetryOnUnauthorized = false };

    public bool UseSemanticServer { get; init; }

    public bool RequiresAuthentication { get; init; } = true;

    public bool RetryOnUnauthorized { get; init; } = true;
}
