namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    /// <summary>
    /// Result of the Edge extension initialization service check result
    /// </summary>
    internal enum InitializationResult
    {
        /// <summary>
        /// Unknown result
        /// </summary>
        Unknown,
        /// <summary>
        /// The Edge extension is compatible with the browser
        /// </summary>
        Compatible,
        /// <summary>
        /// The Edge extension is not installed
        /// </summary>
        MissingExtension,
        /// <summary>
        /// The Edge extension is not the expected one
        /// </summary>
        DifferentExtension,
        /// <summary>
        /// The Edge is not a supported one
        /// </summary>
        InvalidBrowser,
        /// <summary>
        /// The Extension is installed but Studio cannot use it
        /// </summary>
        CannotCommunicateWithExtension
    }
}
