using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Base of the triggers of the trigger scope found by a selector.
    /// </summary>
    public abstract class SelectorTriggerActivityV2 : Activity
    {
        public InArgument<string> Selector { get; set; }
        public InArgument<int> TriggerMode { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }
    }
}
