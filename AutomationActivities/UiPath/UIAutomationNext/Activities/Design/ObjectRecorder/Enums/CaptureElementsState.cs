namespace UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Enums
{
    /// <summary>
    /// State needed for Capture
    /// </summary>
    internal enum CaptureElementsState
    {
        /// <summary>
        /// Intro Screen
        /// </summary>
        Intro,

        /// <summary>
        /// Selection
        /// </summary>
        Selection,

        /// <summary>
        /// Report Issue Screen
        /// </summary>
        ReportIssue,
    }
}
