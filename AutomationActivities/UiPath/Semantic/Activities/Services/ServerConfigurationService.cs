/*
 * Serves configuration and pattern values keyed by enum values, from a loaded snapshot, a remote
 * endpoint or embedded resources. LoadAsync fills the snapshot from the "configuration" endpoint.
 * GetAsync and GetPatternsAsync use per-key caches with a one-hour expiry. On refresh they try
 * embedded resources (in development mode), then the snapshot, then an HTTP request carrying the
 * previous version. The HTTP client, and whether it authenticates, is fixed by the mode in effect
 * at first use.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Services;
using ConfigurationService = UiPath.Semantic.Activities.Services.ServerConfigurationService;

namespace UiPath.Semantic.Activities.Services;

internal class ServerConfigurationService : IServerConfigurationService
{
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly IEmbeddedResourceService _embeddedResourceService;
    private readonly IConfigService _configService;
    private readonly ISemanticTelemetryService _telemetryService;
    private readonly ConcurrentDictionary<CacheKey, ICacheWithExpiration> _configurationCache = new();
    private IHttpClient _httpClient;
    private JObject _serverConfigurations;
    /// <summary>
    /// Starts true, so without Initialize the shared authenticated client is used.
    /// </summary>
    private bool _isIntegrated = true;
    private readonly bool _useDevelopmentFrameworkResources;

    public ServerConfigurationService(
        IHttpClientFactory httpClientFactory,
        ISemanticTelemetryService telemetryService,
        IEmbeddedResourceService embeddedResourceService,
        IConfigService configService)
    {
        _httpClientFactory = httpClientFactory;
        _telemetryService = telemetryService;
        _embeddedResourceService = embeddedResourceService;
        _configService = configService;
        _useDevelopmentFrameworkResources = configService.Get().Settings.UseDevelopmentFrameworkResources;
    }

    /// <summary>
    /// Once a client exists, changing the mode only affects the load route in LoadAsync, not the
    /// client.
    /// </summary>
    public void Initialize(bool isIntegrated)
    {
        _isIntegrated = isIntegrated;
        EnsureClient();
    }

    /// <summary>
    /// Integrated mode reads a relative path through the shared client, otherwise an absolute URL
    /// from the configured environment; failures go to telemetry and leave the snapshot unchanged.
    /// </summary>
    public async Task LoadAsync()
    {
        try
        {
            EnsureClient();

            if (_isIntegrated)
            {
                await LoadInternalAsync();
            }
            else
            {
                await LoadByConfigEnvInternalAsync();
            }
        }
        catch (Exception ex)
        {
            _telemetryService.SendExceptionAsync(ex).DoNotAwait();
        }
    }

    public async Task<string> GetPatternsAsync(ServerConfigurationPatternsKey key, CancellationToken token)
    {
        var httpResponse = await GetAsyncInternal<string, ServerConfigurationPatternsKey>(key, "patterns", token);

        // Callers never get null: no patterns give an empty string, and GetAsync likewise gives a
        // new T.
        return httpResponse ?? string.Empty;
    }

    public async Task<T> GetAsync<T>(ServerConfigurationKey key, CancellationToken token) where T : class, new()
    {
        var result = await GetAsyncInternal<T, ServerConfigurationKey>(key, "configuration", token);
        return result ?? new T();
    }

    private async Task<T> GetAsyncInternal<T, E>(E key, string serverEndpoint, CancellationToken token)
        where T : class
        where E : Enum
    {
        EnsureClient();

        // One cache per enum type and value, e.g. ServerConfigurationKey.Foo becomes
        // "ServerConfigurationKey_Foo", with expiry of 3,600,000 ms. The entry is typed by the T
        // of its first request, so the as-cast gives null for another T.
        var cachedValue = await _configurationCache.GetOrAdd(CacheKey.From<E>(key), k => new CacheWithExpiration<CacheItem<T>>(
           (prev, tkn) => TryGetFromServerOrEmbeddedAsync(key, serverEndpoint, prev, tkn),
           (int)TimeSpan.FromHours(1).TotalMilliseconds))
           .GetAsync(token) as CacheItem<T>;

        return cachedValue is not null ? cachedValue.Value : default;
    }

    private async Task<CacheItem<T>> TryGetFromServerOrEmbeddedAsync<T, E>(E key, string serverEndpoint, CacheItem<T> prevItem, CancellationToken token)
       where T : class
       where E : Enum
    {
        try
        {
            if (_useDevelopmentFrameworkResources)
            {
                var localValue = TryGetFromEmbeddedResource<T, E>(key);
                if (localValue is not null)
                {
                    return new CacheItem<T> { Value = localValue };
                }
            }

            // The snapshot is checked before any request, so a key present there is served from it
            // on every refresh.
            var cached = GetCached<T>(key.ToString());
            if (cached is not null)
            {
                return cached;
            }

            var headers = new Dictionary<string, string>();
            // The previous version goes in X-UIPATH-RESOURCE-VERSION; a null response keeps the
            // previous item.
            if (prevItem?.Version is not null)
            {
                headers.Add("X-UIPATH-RESOURCE-VERSION", prevItem.Version);
            }

            var serverConfigurations = await _httpClient.GetOrDefaultWhenNotModifiedAsync<JObject>($"{serverEndpoint}/{key}", headers, token);
            return serverConfigurations is null ? prevItem : Get<T>(serverConfigurations, key.ToString());
        }
        catch (Exception ex)
        {
            _telemetryService.SendExceptionAsync(ex).DoNotAwait();
            ex.Trace(TraceEventType.Error);

            // Any failure falls back to embedded content with no version, so the next refresh
            // sends no version header.
            var localValue = TryGetFromEmbeddedResource<T, E>(key);
            return new CacheItem<T> { Value = localValue };
        }
    }

    private async Task LoadByConfigEnvInternalAsync()
    {
        var generalSettings = _configService.Get().Settings;

        var baseUri = HttpClientUtils.GetProxyUrl(generalSettings.Environment);
        if (string.IsNullOrWhiteSpace(baseUri))
        {
            return;
        }

        // "configuration" is appended after a trailing slash but replaces the last segment without
        // one: a base ending /api/ gives /api/configuration, one ending /api gives /configuration.
        var requestUri = new Uri(new Uri(baseUri), "configuration");
        _serverConfigurations = await _httpClient.GetAsync<JObject>(requestUri.AbsoluteUri, CancellationToken.None);
    }

    private async Task LoadInternalAsync()
    {
        _serverConfigurations = await _httpClient.GetAsync<JObject>("configuration", CancellationToken.None);
    }

    /// <summary>
    /// Integrated mode uses the shared Semantic client; otherwise a transient one with
    /// authentication and retry on unauthorized turned off.
    /// </summary>
    private void EnsureClient()
    {
        if (_httpClient is not null)
        {
            return;
        }

        if (_isIntegrated)
        {
            _httpClient = _httpClientFactory.Get(HttpClientOptions.Semantic);
            return;
        }

        _httpClient = _httpClientFactory.CreateTransient(HttpClientOptions.Semantic with
        {
            RequiresAuthentication = false,
            RetryOnUnauthorized = false
        });
    }

    private CacheItem<T> GetCached<T>(string key) where T : class
    {
        return Get<T>(_serverConfigurations, key);
    }

    /// <summary>
    /// Reads the key and its "&lt;key&gt;_version" entry; a null snapshot or missing key gives
    /// null, and a missing version gives a null Version.
    /// </summary>
    private CacheItem<T> Get<T>(JObject configurations, string key) where T : class
    {
        if (configurations?.TryGetValue(key, out var token) == true)
        {
            configurations.TryGetValue(key + "_version", out var version);
            var configuration = token.ToObject<T>().Decrypt();
            return new CacheItem<T>
            {
                Value = configuration,
                Version = version?.ToString()
            };
        }

        return null;
    }

    /// <summary>
    /// String targets take the content by cast, other types go through ToObject; any exception is
    /// reported and gives default.
    /// </summary>
    private T TryGetFromEmbeddedResource<T, E>(E key) where T : class where E : Enum
    {
        try
        {
            var content = _embeddedResourceService.GetContent(key);

            if (typeof(T) == typeof(string))
            {
                return content as T;
            }

            return content.ToObject<T>();
        }
        catch (Exception ex)
        {
            _telemetryService.SendExceptionAsync(ex).DoNotAwait();
            return default(T);
        }
    }

    private class CacheItem<T>
    {
        public T Value { get; init; }
        public string Version { get; init; }
    }

    /// <summary>
    /// Default struct equality compares Key, so equal value names from different enum types get
    /// separate entries.
    /// </summary>
    private readonly struct CacheKey
    {
        public string Key { get; }

        public static CacheKey From<E>(E value) where E : Enum
        {
            return new CacheKey($"{typeof(E).Name}_{value}");
        }

        private CacheKey(string key)
        {
            Key = key;
        }
    }
}
