using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Waits until a UI element appears.
    /// </summary>
    public class WaitUiElementAppear : TargetAsyncActivity
    {
        public OutArgument<UiElement> FoundElement { get; set; }
        public InArgument<bool> WaitActive { get; set; }
        public InArgument<bool> WaitVisible { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
