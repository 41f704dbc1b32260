namespace UiPath.UIAutomationNext.Activities.Services
{
    /// <summary>
    /// NotInitialized comes first, so it is also the default value, 0.
    /// </summary>
    public enum DataCollectionUploadStatus
    {
        NotInitialized,
        Success,
        Uploaded,
        Disabled,
        FailedToRetrieveUploadUrl,
        NonSeekableStream,
        UnknownError,
    }
}
