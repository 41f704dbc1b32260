using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Starts a process.
    /// </summary>
    public class StartProcess : Activity
    {
        /// <summary>
        /// FileName, Arguments and WorkingDirectory are separate arguments, not one command line to
        /// split.
        /// </summary>
        public InArgument<string> FileName { get; set; }
        public InArgument<string> Arguments { get; set; }
        public InArgument<string> WorkingDirectory { get; set; }
        public InArgument<int> StartType { get; set; }
        public InArgument<int> Timeout { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
