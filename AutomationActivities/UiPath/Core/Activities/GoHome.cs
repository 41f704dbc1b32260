using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Opens the home page in a browser tab.
    /// </summary>
    public class GoHome : BrowserActivity
    {
    }
}
