namespace UiPath.UIAutomationNext.API.Enums
{
    /// <summary>
    /// This class can be used to provide the user information about closing reason.
    /// </summary>
    public enum SelectionCloseReason
    {
        /// <summary>
        /// The default value when no reason is set.
        /// </summary>
        Unknown,

        Confirmed,

        Canceled,

        MissingApplication,

        MissingExtension,
    }
}
