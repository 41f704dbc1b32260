using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Services
{
    /// <summary>
    /// Uploads the files of the runtime data collection of a job.
    /// </summary>
    internal interface IRuntimeDataCollectionUploadClient : IDataCollectionUploadClient
    {
        void Initialize(string folderId, string jobId);
    }
}
