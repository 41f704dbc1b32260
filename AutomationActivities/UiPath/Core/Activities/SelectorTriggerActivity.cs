using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Base of the classic triggers found by a selector.
    /// </summary>
    public abstract class SelectorTriggerActivity : TriggerActivity
    {
        public InArgument<string> Selector { get; set; }
        public InArgument<bool> BlockEvent { get; set; }
        public InArgument<int> EventType { get; set; }
        public InArgument<int> TriggerMode { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }

        /// <summary>
        /// The target the trigger watches, found by the trigger's selector, with the object library
        /// entry it is linked to.
        /// </summary>
        internal Target ToTarget() => new Target { Selector = Selector, InformativeScreenshot = InformativeScreenshot, Reference = Reference, ContentHash = ContentHash };
    }
}
