using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Runs its body when a UI element appears.
    /// </summary>
    public class OnUiElementAppear : ScopeActivity, ITargetActivity
    {
        public Target Target { get; set; }
        public OutArgument<UiElement> FoundElement { get; set; }
        public InArgument<bool> RepeatForever { get; set; }
        /// <summary>
        /// When set, the element must also be active or visible, not merely present.
        /// </summary>
        public InArgument<bool> WaitActive { get; set; }
        public InArgument<bool> WaitVisible { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
