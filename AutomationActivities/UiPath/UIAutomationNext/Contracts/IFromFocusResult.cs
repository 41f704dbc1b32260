namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// The element that holds the keyboard focus, and how reading it went.
    /// </summary>
    internal interface IFromFocusResult
    {
        IUiNodeX Node { get; }

        SelectionResultCode ResultCode { get; }
    }
}
