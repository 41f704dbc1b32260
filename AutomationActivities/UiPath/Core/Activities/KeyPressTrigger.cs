using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires on a key press in a UI element.
    /// </summary>
    public class KeyPressTrigger : SelectorTriggerActivity
    {
        public InArgument<bool> IncludeChildren { get; set; }
        public InArgument<string> Key { get; set; }
        public KeyModifiers KeyModifiers { get; set; }
    }
}
