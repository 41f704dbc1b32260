using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Waits until an attribute of a UI element has a value.
    /// </summary>
    public class WaitAttribute : TargetAsyncActivity
    {
        public InArgument<string> Attribute { get; set; }
        public InArgument<object> AttributeValue { get; set; }
        public OutArgument<UiElement> Element { get; set; }
        public InArgument<int> TimeoutMS { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
