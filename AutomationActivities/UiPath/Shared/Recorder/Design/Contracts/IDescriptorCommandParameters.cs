namespace UiPath.Shared.Recorder.Design.Contracts
{
    /// <summary>
    /// Returned by IProgressCallback.GetCommandParameters; window handles are passed as 32-bit
    /// ints.
    /// </summary>
    internal interface IDescriptorCommandParameters
    {
        /// <summary>
        /// Gets the handles of the denied windows.
        /// </summary>
        int[] DeniedWindowsHandles { get; }

        /// <summary>
        /// Gets the handles of the ignored windows.
        /// </summary>
        int[] IgnoredWindowsHandles { get; }
    }
}
