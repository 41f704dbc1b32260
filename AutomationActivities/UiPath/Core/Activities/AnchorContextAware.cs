using System.Activities;
using System.Drawing;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Finds a target through an anchor near it, each given by a provider; the design-time
    /// rectangles of both are kept to show where they were found.
    /// </summary>
    public class AnchorContextAware : Activity
    {
        public ActivityAction<Anchor2Data> AnchorProvider { get; set; }
        public ActivityAction<Anchor2Data> TargetProvider { get; set; }
        public InArgument<Rectangle> DesignAnchor { get; set; }
        public InArgument<Rectangle> DesignTarget { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
