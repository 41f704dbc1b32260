using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Base of the classic activities that act on a window.
    /// </summary>
    public abstract class BaseWindow : Activity
    {
        public InArgument<Window> Window { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
