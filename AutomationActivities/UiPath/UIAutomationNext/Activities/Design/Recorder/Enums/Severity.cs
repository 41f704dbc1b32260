namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Enums
{
    /// <summary>
    /// How grave a driver error is: a warning lets the pick go on, an error stops it.
    /// </summary>
    internal enum Severity
    {
        Warning,
        Error,
    }
}
