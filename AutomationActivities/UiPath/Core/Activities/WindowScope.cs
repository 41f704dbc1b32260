using System.Activities;
using UiPath.Core.Activities.Attributes;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Attaches to a window and runs its body in it.
    /// </summary>
    [TargetPurpose(ElementPurpose.WindowOnly)]
    public class WindowScope : ScopeActivity, IWindowContainer
    {
        public InArgument<Window> Window { get; set; }
        public OutArgument<Window> ApplicationWindow { get; set; }
        /// <summary>
        /// Like Target, it keeps its own selector, screenshot, reference and hash; the last three
        /// are plain strings, not arguments.
        /// </summary>
        public InArgument<string> Selector { get; set; }
        public InArgument<UiElement> SearchScope { get; set; }
        public InArgument<int> TimeoutMS { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }
    }
}
