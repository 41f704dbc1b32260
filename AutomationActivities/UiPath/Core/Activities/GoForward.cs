using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Goes forward in a browser tab.
    /// </summary>
    public class GoForward : BrowserActivity
    {
    }
}
