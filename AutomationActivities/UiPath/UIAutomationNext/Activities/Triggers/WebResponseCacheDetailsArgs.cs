/*
 * Abstract layer over the headers-received payload adding FromCache and Ip, so its summary reads
 * base fields, then StatusCode, StatusLine, FromCache, Ip.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public abstract class WebResponseCacheDetailsArgs : WebRequestHeadersReceivedArgs
{
    [JsonProperty("fromCache")]
    public bool FromCache { get; set; }

    [JsonProperty("ip")]
    public string Ip { get; set; }

    public override string ToString()
    {
        return base.ToString() + $", FromCache: {FromCache}, Ip: {Ip}";
    }
}
