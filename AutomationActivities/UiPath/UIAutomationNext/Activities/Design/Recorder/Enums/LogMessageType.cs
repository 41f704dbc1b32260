namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Enums
{
    /// <summary>
    /// Where a driver error goes: to the log, to the user, or to both.
    /// </summary>
    internal enum LogMessageType
    {
        Log,
        Message,
        Both,
    }
}
