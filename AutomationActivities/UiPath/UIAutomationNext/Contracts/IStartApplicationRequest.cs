namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// What UiSystemX.StartInteractiveApplication starts: the file, its arguments and the selector
    /// of the window to wait for.
    /// </summary>
    internal interface IStartApplicationRequest
    {
        string Selector { get; }

        string FilePath { get; }

        string Arguments { get; }
    }
}
