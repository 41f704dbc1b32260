using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// Uploads the files of the runtime data collection to storage; it disables itself, saying why,
/// when uploading cannot work.
/// </summary>
internal interface IDataCollectionUploadClient
{
    bool IsEnabled { get; }

    DataCollectionClientDisabledInfo DisabledInfo { get; }

    Task<DataCollectionUploadStatus> UploadAsync(IDataCollectionUploadRequest request, CancellationToken token);

    Task<string> GetStorageProviderUrlAsync();
}
