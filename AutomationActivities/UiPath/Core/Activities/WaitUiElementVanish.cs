using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Waits until a UI element vanishes.
    /// </summary>
    public class WaitUiElementVanish : TargetAsyncActivity
    {
        public InArgument<bool> WaitNotActive { get; set; }
        public InArgument<bool> WaitNotVisible { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
