namespace UiPath.UIAutomationNext.Activities.Services
{
    /// <summary>
    /// Uploads what the runtime analysis collects of the runs that failed.
    /// </summary>
    internal interface IRuntimeAIRDataCollectionUploadService : IRuntimeDataCollectionUploadService
    {
    }
}
