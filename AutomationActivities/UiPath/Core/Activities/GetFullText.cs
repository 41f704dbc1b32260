using System.Activities;
using UiPath.Core.Activities.Attributes;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Reads all the text of a UI element.
    /// </summary>
    [TargetPurpose(ElementPurpose.GetText)]
    public class GetFullText : TargetAsyncActivity
    {
        public OutArgument<string> Text { get; set; }
        public InArgument<bool> IgnoreHidden { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
