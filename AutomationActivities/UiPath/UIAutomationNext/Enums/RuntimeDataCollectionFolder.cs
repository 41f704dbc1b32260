namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// The folders that the runtime data collection uploads into, named by the enum value.
    /// </summary>
    internal enum RuntimeDataCollectionFolder
    {
        Aipfr,
        Exceptions
    }
}
