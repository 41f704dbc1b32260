using System.Activities;
using UiPath.Core.Activities.Attributes;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Closes a window.
    /// </summary>
    [TargetPurpose(ElementPurpose.WindowOnly)]
    public class CloseWindow : Activity
    {
        /// <summary>
        /// The attribute on this class marks its target as WindowOnly, which
        /// TargetPurposeAttribute.GetPurpose reads.
        /// </summary>
        public InArgument<string> Selector { get; set; }
        public InArgument<int> TimeoutMS { get; set; }
        public InArgument<bool> UseWindow { get; set; }
        public WaitForReady WaitForReady { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }
    }
}
