using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// Collects the screenshots of the elements picked in the designer for upload.
/// </summary>
internal interface IDesignTimeDataCollectionService : IDisposable
{
    /// <summary>
    /// Queues the screenshot of the node under the file name; false when nothing was queued.
    /// </summary>
    Task<bool> CollectScreenshotAsync(IUiNodeX node, string fileName, CancellationToken token);
}
