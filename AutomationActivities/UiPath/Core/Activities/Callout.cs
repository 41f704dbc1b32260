using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Shows a callout next to a UI element.
    /// </summary>
    public class Callout : TargetAsyncActivity
    {
        public InArgument<string> Title { get; set; }
        public InArgument<string> Content { get; set; }
        public InArgument<int> Timer { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
