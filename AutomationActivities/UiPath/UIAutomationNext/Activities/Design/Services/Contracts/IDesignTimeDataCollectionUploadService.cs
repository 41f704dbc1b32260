using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// Queues the data collected in the designer and uploads it; it takes requests only once
/// initialized.
/// </summary>
internal interface IDesignTimeDataCollectionUploadService : IDataCollectionUploadService
{
    /// <summary>
    /// Starts the upload queue when the user is signed in and the project lets screenshots be
    /// captured; returns whether the service takes requests.
    /// </summary>
    Task<bool> InitializeAsync();
}
