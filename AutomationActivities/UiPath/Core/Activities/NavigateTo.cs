using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Opens a page in a browser tab.
    /// </summary>
    public class NavigateTo : BrowserActivity
    {
        public InArgument<string> Url { get; set; }
    }
}
