/*
 * Before-request payload with no fields beyond the base; ToString just defers to it.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class WebRequestBeforeRequestArgs : WebRequestBaseArgs
{
    public override string ToString()
    {
        return base.ToString();
    }
}
