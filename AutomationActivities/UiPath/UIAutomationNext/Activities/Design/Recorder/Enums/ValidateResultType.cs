namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Enums
{
    /// <summary>
    /// Valid is 0 and is the default value. ValidationFailed and DelegatedValidation are the older
    /// names of Invalid and ExtensionRequired.
    /// </summary>
    internal enum ValidateResultType
    {
        Valid,
        Invalid,
        ExtensionRequired,
        HelpRequested,
        ModifiedApplication,
        DeletedModifiedApplication,
        Canceled,
        ValidationFailed = Invalid,
        DelegatedValidation = ExtensionRequired,
    }
}
