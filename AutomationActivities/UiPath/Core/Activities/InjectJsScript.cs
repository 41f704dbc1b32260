using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Runs a script in a web page.
    /// </summary>
    public class InjectJsScript : TargetAsyncActivity
    {
        public InArgument<string> ScriptCode { get; set; }
        public InArgument<string> InputParameter { get; set; }
        public OutArgument<string> ScriptOutput { get; set; }
        public InArgument<int> ExecutionWorld { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
