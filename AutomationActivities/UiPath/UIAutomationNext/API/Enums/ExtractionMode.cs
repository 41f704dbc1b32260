namespace UiPath.UIAutomationNext.API.Enums
{
    /// <summary>
    /// What an extraction reads: nothing, every field, or the fields that the queries name.
    /// </summary>
    public enum ExtractionMode
    {
        None,
        All,
        Queries
    }
}
