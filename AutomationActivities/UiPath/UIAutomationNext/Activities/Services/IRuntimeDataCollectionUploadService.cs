using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Services
{
    /// <summary>
    /// Uploads the runtime data collection of a job.
    /// </summary>
    internal interface IRuntimeDataCollectionUploadService : IDataCollectionUploadService
    {
        void Initialize(string folderId, string jobId);

        Task AddImageToQueueAsync(string fileName, Image img);

        Task UploadFileAsync(string filePath, CancellationToken token);
    }
}
