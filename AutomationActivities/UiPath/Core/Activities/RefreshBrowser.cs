using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Reloads a browser tab.
    /// </summary>
    public class RefreshBrowser : BrowserActivity
    {
    }
}
