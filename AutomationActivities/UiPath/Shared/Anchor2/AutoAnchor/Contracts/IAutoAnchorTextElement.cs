namespace UiPath.Shared.Anchor2.AutoAnchor.Contracts
{
    /// <summary>
    /// An anchor candidate that shows a text.
    /// </summary>
    internal interface IAutoAnchorTextElement : IAutoAnchorElement
    {
        string Text { get; }
    }
}
