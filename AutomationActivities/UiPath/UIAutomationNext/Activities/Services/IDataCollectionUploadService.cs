using System;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Services
{
    /// <summary>
    /// Queues the collected runtime data and uploads it to storage.
    /// </summary>
    internal interface IDataCollectionUploadService : IDisposable
    {
        bool IsInitialized { get; }

        string SaveFolderPath { get; }

        /// <summary>
        /// Puts the request in the queue rather than sending it at once; UploadAsync is the direct
        /// path.
        /// </summary>
        Task<bool> AddToQueueAsync(IDataCollectionUploadRequest request, CancellationToken token);

        Task<bool> UploadAsync(IDataCollectionUploadRequest request, CancellationToken token);

        Task<string> GetStorageProviderUrlAsync();

        void Cleanup();

        DataCollectionTelemetryStats GetTelemetryStats();

        Task FlushAsync(CancellationToken token);
    }
}
