using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires the trigger scope when a UI element changes its state.
    /// </summary>
    public class ElementStateChangeTrigger : SelectorTriggerActivityV2
    {
        public InArgument<int> ElementStateChangeType { get; set; }
        public InArgument<int> VisibilityType { get; set; }
    }
}
