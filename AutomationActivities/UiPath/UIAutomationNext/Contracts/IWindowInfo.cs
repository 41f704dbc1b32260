namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A top-level window of an application process, as the window finder lists it.
    /// </summary>
    public interface IWindowInfo
    {
        nint Handle { get; }

        nint OwnerHandle { get; }

        int ProcessId { get; }

        /// <summary>
        /// Position in the Z order; a higher value is nearer the top.
        /// </summary>
        int ZOrder { get; }

        bool IsPopup();

        bool IsTopMost();
    }
}
