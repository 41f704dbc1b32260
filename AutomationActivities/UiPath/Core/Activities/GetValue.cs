using System.Activities;
using UiPath.Core.Activities.Attributes;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Reads the text value of a UI element.
    /// </summary>
    [TargetPurpose(ElementPurpose.GetText)]
    public class GetValue : TargetAsyncActivity
    {
        public OutArgument<string> Value { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
