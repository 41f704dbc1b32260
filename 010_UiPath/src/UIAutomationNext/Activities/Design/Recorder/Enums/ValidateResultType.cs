namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Enums
{
    /// <summary>
    /// Implicit values 0 to 3 follow declaration order, so Valid is 0 and is the default value.
    /// </summary>
    internal enum ValidateResultType
    {
        Valid,
        Invalid,
        ExtensionRequired,
        HelpRequested,
    }
}
