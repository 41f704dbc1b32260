namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// What became of the collected files of one kind.
/// </summary>
internal class DataCollectionTelemetryByFileType
{
    public int Total { get; set; }

    public int SavedToDisk { get; set; }

    public int SaveToDiskFailed { get; set; }

    public int RejectedByQueueSizeExceeded { get; set; }

    public int Uploaded { get; set; }

    public int UploadFailed { get; set; }

    public DataCollectionTelemetryByFileType Clone() => (DataCollectionTelemetryByFileType)MemberwiseClone();
}
