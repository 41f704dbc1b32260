using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Sets an attribute of a web element.
    /// </summary>
    public class SetWebAttribute : TargetAsyncActivity
    {
        public InArgument<string> Attribute { get; set; }
        public InArgument<string> Value { get; set; }
        public InArgument<int> DelayAfter { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
