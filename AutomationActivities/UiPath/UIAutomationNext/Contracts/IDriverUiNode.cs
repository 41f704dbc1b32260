namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A node that wraps a driver node and hands it out.
    /// </summary>
    internal interface IDriverUiNode
    {
        UiNode UiNode { get; }
    }
}
