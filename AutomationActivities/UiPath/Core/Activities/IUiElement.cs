namespace UiPath.Core.Activities
{
    /// <summary>
    /// An element the activities take as input or hand out: its automation driver node.
    /// </summary>
    public interface IUiElement
    {
        UiNode uiNode { get; }

        /// <summary>The zoom of the application that shows the element, 1 when not zoomed.</summary>
        double AppZoomFactor { get; }
    }
}
