/*
 * Adds the redirect URL to the cache-details payload and appends it, passed through Truncate(128)
 * like Url, after the inherited summary.
 */
using Newtonsoft.Json;
using UiPath.Shared.Extensions;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class WebRequestBeforeRedirectArgs : WebResponseCacheDetailsArgs
{
    [JsonProperty("redirectUrl")]
    public string RedirectUrl { get; set; }

    public override string ToString()
    {
        return base.ToString() + ", Redirect URL: " + RedirectUrl.Truncate(128);
    }
}
