using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Tells whether a UI element exists.
    /// </summary>
    public class UiElementExists : TargetAsyncActivity
    {
        public OutArgument<bool> Exists { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
