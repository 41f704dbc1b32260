using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires the trigger scope on a key press in a UI element.
    /// </summary>
    public class KeyPressTriggerV2 : SelectorTriggerActivityV2
    {
        public InArgument<bool> IncludeChildren { get; set; }
        public InArgument<string> Key { get; set; }
        public KeyModifiers KeyModifiers { get; set; }
    }
}
