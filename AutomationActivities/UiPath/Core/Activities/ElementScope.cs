using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Finds a UI element and runs its body on it.
    /// </summary>
    public class ElementScope : ScopeActivity, ITargetActivity, IContainerActivity
    {
        public Target Target { get; set; }
        public OutArgument<UiElement> UiElement { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
