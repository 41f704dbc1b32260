/*
 * Error payload that extends the base request fields directly, so it declares its own FromCache
 * and Ip, and appends Error, FromCache and Ip after the base summary.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class WebRequestErrorOccurredArgs : WebRequestBaseArgs
{
    [JsonProperty("error")]
    public string Error { get; set; }

    [JsonProperty("fromCache")]
    public bool FromCache { get; set; }

    [JsonProperty("ip")]
    public string Ip { get; set; }

    public override string ToString()
    {
        return base.ToString() + $", Error: {Error}, FromCache: {FromCache}, Ip: {Ip}";
    }
}
