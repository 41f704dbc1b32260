using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Runs its body when a UI element vanishes.
    /// </summary>
    public class OnUiElementVanish : ScopeActivity, ITargetActivity
    {
        public Target Target { get; set; }
        public InArgument<bool> RepeatForever { get; set; }
        public InArgument<bool> WaitNotActive { get; set; }
        public InArgument<bool> WaitNotVisible { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
