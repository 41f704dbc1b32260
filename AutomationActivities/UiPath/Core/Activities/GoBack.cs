using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Goes back in a browser tab.
    /// </summary>
    public class GoBack : BrowserActivity
    {
    }
}
