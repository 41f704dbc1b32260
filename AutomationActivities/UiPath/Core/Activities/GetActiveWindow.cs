using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Gives back the window in front.
    /// </summary>
    public class GetActiveWindow : Activity
    {
        public OutArgument<Window> ApplicationWindow { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
