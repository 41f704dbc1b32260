using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Copies the selected text.
    /// </summary>
    public class CopySelectedText : Activity
    {
        /// <summary>
        /// Result is the only output. The other three settings are inputs read at run time.
        /// </summary>
        public OutArgument<string> Result { get; set; }
        public InArgument<int> TimeoutMS { get; set; }
        public InArgument<bool> SendWindowMessages { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
