namespace UiPath.UIAutomationNext.API.Enums
{
    /// <summary>
    /// How opening a source for a copy or a paste ended.
    /// </summary>
    public enum OpenOperationStatusCode
    {
        Succeeded,
        Failed,
        Canceled,
        InvalidSource
    }
}
