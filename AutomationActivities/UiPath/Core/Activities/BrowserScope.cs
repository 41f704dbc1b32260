using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Attaches to an open browser and runs its body in it.
    /// </summary>
    public class BrowserScope : ScopeActivity, IBrowserContainer
    {
        public InArgument<Browser> Browser { get; set; }
        /// <summary>
        /// An output, so the scope can hand a browser back to the workflow.
        /// </summary>
        public OutArgument<Browser> UiBrowser { get; set; }
        /// <summary>
        /// A plain property fixed in the workflow, not an argument evaluated at run time.
        /// </summary>
        public BrowserType BrowserType { get; set; }
        public InArgument<string> Selector { get; set; }
        public InArgument<UiElement> SearchScope { get; set; }
        public InArgument<int> TimeoutMS { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }
    }
}
