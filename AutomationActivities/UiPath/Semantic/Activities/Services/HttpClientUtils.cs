/*
 * Builds the per-environment base URLs of the semantic proxy service and creates HTTP clients
 * preconfigured for them. A static constructor fills the environment-to-URL table once, before any
 * member runs, and also changes process-wide TLS settings. CreateHttpClient and both GetProxyUrl
 * overloads read from that table, and the three-argument overload rewrites an entry to add
 * organization and tenant segments.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Services;

internal static class HttpClientUtils
{
    /// <summary>
    /// Slot {0} takes the environment subdomain, and ServicePath is appended so that every remote
    /// entry ends with it.
    /// </summary>
    private const string EndpointTemplate = "https://{0}.uipath.com" + ServicePath;
    private static readonly Dictionary<EnvironmentVersion, string> s_envVersions;
    public const string ServicePath = "/semanticproxy_/api/";
    static HttpClientUtils()
    {
        s_envVersions = new Dictionary<EnvironmentVersion, string>
        {
            { EnvironmentVersion.Alpha, string.Format(EndpointTemplate, "alpha") },
            { EnvironmentVersion.Staging, string.Format(EndpointTemplate, "staging") },
            { EnvironmentVersion.Production, string.Format(EndpointTemplate, "cloud") },
            { EnvironmentVersion.Local, "http://localhost:7071/api/" }
        };
        // Uses OR so that protocols already enabled stay enabled; this affects ServicePointManager
        // for the whole process.
        ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
    }

    public static HttpClient CreateHttpClient(EnvironmentVersion? environment)
    {
        var client = new HttpClient();
        client.DefaultRequestHeaders.Add("Connection", "Keep-Alive");
        client.Timeout = TimeSpan.FromSeconds(100);
        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

        // With a null environment no BaseAddress is set, so requests must carry absolute URIs or
        // have them resolved by the caller.
        if (environment is not null)
            client.BaseAddress = new Uri(GetProxyUrl(environment.Value));
        return client;
    }

    public static string GetProxyUrl(EnvironmentVersion environment)
    {
        // An environment value missing from the table throws KeyNotFoundException.
        return s_envVersions[environment];
    }

    public static string GetProxyUrl(EnvironmentVersion environment, string orgId, string tenantId)
    {
        var proxyUrl = s_envVersions[environment];
        // Cuts the trailing ServicePath, then re-appends it after the two segments; for a remote
        // entry with orgId "o" and tenantId "t", the result is the host followed by "/o/t" and
        // then ServicePath.
        proxyUrl = $"{proxyUrl.Substring(0,proxyUrl.Length - ServicePath.Length)}/{orgId}/{tenantId}{ServicePath}";
        return proxyUrl;
    }
}
