using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Takes a screenshot of a UI element.
    /// </summary>
    public class TakeScreenshot : TargetAsyncActivity
    {
        public OutArgument<UiPath.Core.Image> Screenshot { get; set; }
        public InArgument<int> WaitBefore { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
