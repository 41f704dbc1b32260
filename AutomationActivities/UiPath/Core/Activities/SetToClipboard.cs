using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Puts a text on the clipboard.
    /// </summary>
    public class SetToClipboard : Activity
    {
        public InArgument<string> Text { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
