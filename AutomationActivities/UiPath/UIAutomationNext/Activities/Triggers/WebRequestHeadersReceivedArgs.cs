/*
 * Adds response headers and status, with StatusCode kept as a string; ToString appends StatusCode
 * and StatusLine but leaves out ResponseHeaders. The cache-details classes derive from this one.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class WebRequestHeadersReceivedArgs : WebRequestBaseArgs
{
    [JsonProperty("responseHeaders")]
    public string ResponseHeaders { get; set; }

    [JsonProperty("statusCode")]
    public string StatusCode { get; set; }

    [JsonProperty("statusLine")]
    public string StatusLine { get; set; }

    public override string ToString()
    {
        return base.ToString() + ", StatusCode: " + StatusCode + ", StatusLine: " + StatusLine;
    }
}
