namespace UiPath.UIAutomationNext.Activities.Services
{
    /// <summary>
    /// Uploads what the activity monitor collects of the runs.
    /// </summary>
    internal interface IRuntimeMonitorDataCollectionUploadService : IRuntimeDataCollectionUploadService
    {
    }
}
