namespace UiPath.Core.Activities.UiTree
{
    /// <summary>
    /// The UI framework that Export UI Tree reads the elements through.
    /// </summary>
    public enum SelectorStrategy
    {
        Default,
        AA,
        UIA
    }
}
