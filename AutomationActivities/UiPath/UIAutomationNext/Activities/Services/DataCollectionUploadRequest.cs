using System.IO;

namespace UiPath.UIAutomationNext.Activities.Services;

internal class DataCollectionUploadRequest : IDataCollectionUploadRequest
{
    public string FileName { get; init; }

    public string FileType { get; init; }

    public string Folder { get; init; }

    /// <summary>
    /// Read from its start, and disposed by the service after one upload attempt.
    /// </summary>
    public Stream Stream { get; init; }
}
