/*
 * Adds RequestHeaders as a raw string; ToString returns only the base summary, so the headers do
 * not appear in it.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class WebRequestBeforeSendHeadersArgs : WebRequestBaseArgs
{
    [JsonProperty("requestHeaders")]
    public string RequestHeaders { get; set; }

    public override string ToString()
    {
        return base.ToString();
    }
}
