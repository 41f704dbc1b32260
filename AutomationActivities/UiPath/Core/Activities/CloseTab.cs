using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Closes a browser tab.
    /// </summary>
    public class CloseTab : BrowserActivity
    {
    }
}
