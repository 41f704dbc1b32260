using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Base of the classic activities that act on a browser tab.
    /// </summary>
    public abstract class BrowserActivity : Activity
    {
        public InArgument<Browser> Browser { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
