namespace UiPath.Core.Activities
{
    /// <summary>
    /// An element the activities take as input or hand out: its automation driver node.
    /// </summary>
    public interface IUiElement
    {
        UiNode uiNode { get; }
    }
}
