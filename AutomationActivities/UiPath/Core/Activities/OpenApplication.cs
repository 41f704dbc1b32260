using System.Activities;
using UiPath.Core.Activities.Attributes;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Opens an application and runs its body in its window.
    /// </summary>
    [TargetPurpose(ElementPurpose.WindowOnly)]
    public class OpenApplication : ScopeActivity, IWindowContainer
    {
        public InArgument<string> FileName { get; set; }
        public InArgument<string> Arguments { get; set; }
        public InArgument<string> WorkingDirectory { get; set; }
        public OutArgument<Window> ApplicationWindow { get; set; }
        /// <summary>
        /// The selector of the application window the body runs in.
        /// </summary>
        public InArgument<string> Selector { get; set; }
        /// <summary>
        /// How long to wait for the window, in milliseconds.
        /// </summary>
        public InArgument<int> TimeoutMS { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }
    }
}
