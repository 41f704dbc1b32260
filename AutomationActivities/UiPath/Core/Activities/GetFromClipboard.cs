using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Reads the text of the clipboard.
    /// </summary>
    public class GetFromClipboard : Activity
    {
        public OutArgument<string> Result { get; set; }
        public InArgument<int> TimeoutMS { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
