namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// The window that an application card is attached to.
    /// </summary>
    internal interface IAttachedWindow
    {
        IUiNodeX NodeX { get; }

        bool IsMinimized { get; }

        int ProcessId { get; }
    }
}
