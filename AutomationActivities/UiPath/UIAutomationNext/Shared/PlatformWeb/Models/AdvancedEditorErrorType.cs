namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Models
{
    /// <summary>
    /// Why an advanced editor check failed; None means no error was recorded.
    /// </summary>
    internal enum AdvancedEditorErrorType
    {
        /// <summary>
        /// The error type is not specified.
        /// </summary>
        None,

        /// <summary>
        /// The element is checked to be removed.
        /// When the argument element is found to be removed,
        /// we could either omit the check or pop up an additional small window with the error.
        /// </summary>
        ElementNoLongerExists,

        /// <summary>
        /// The element check run into an error.
        /// The caller decided not to pop up an additional window with the error.
        /// </summary>
        AnalysisFailed
    }
}
