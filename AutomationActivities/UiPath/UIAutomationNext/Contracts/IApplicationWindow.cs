namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// One window of an application, with its position, as IApplicationWindows lists them.
    /// </summary>
    internal interface IApplicationWindow
    {
        IUiNodeXWithPosition NodeX { get; }

        bool IsMinimized { get; }
    }
}
