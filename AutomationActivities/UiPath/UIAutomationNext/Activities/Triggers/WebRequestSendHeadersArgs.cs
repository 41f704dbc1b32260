/*
 * Adds RequestHeaders as a raw string; ToString returns only the base summary without the headers.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class WebRequestSendHeadersArgs : WebRequestBaseArgs
{
    [JsonProperty("requestHeaders")]
    public string RequestHeaders { get; set; }

    public override string ToString()
    {
        return base.ToString();
    }
}
