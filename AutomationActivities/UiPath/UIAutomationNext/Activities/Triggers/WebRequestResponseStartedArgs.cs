/*
 * Response-started payload carrying exactly the cache-details fields, adding nothing.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class WebRequestResponseStartedArgs : WebResponseCacheDetailsArgs
{
}
