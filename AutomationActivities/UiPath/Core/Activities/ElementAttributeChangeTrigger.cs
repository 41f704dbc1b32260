using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires the trigger scope when an attribute of a UI element changes.
    /// </summary>
    public class ElementAttributeChangeTrigger : SelectorTriggerActivityV2
    {
        public InArgument<string> AttributeName { get; set; }
        public InArgument<int> VisibilityType { get; set; }
    }
}
