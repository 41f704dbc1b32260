using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Takes the screenshots of the picked elements and hands them to the upload queue; on dispose it
/// sends what is queued and reports the upload counts through telemetry.
/// </summary>
internal class DesignTimeDataCollectionService : IDesignTimeDataCollectionService
{
    private const string Folder = "DesignTime";
    private const string TelemetryEventName = "DesignTimeDataCollection";

    private readonly IDesignTimeDataCollectionUploadService _uploadService;
    private readonly INodeScreenshotService _screenshotService;
    private readonly IUIATelemetryService _telemetryService;
    private readonly ITaggedLogger _logger;

    public DesignTimeDataCollectionService(IDesignTimeDataCollectionUploadService uploadService, INodeScreenshotService screenshotService,
        IUIATelemetryService telemetryService, ITaggedLoggerFactory loggerFactory)
    {
        _uploadService = uploadService;
        _screenshotService = screenshotService;
        _telemetryService = telemetryService;
        _logger = loggerFactory.Create<DesignTimeDataCollectionService>();
    }

    public async Task<bool> CollectScreenshotAsync(IUiNodeX node, string fileName, CancellationToken token)
    {
        // A null node, or an upload service that cannot initialize, yields false before any
        // screenshot is taken.
        if (node == null || !await _uploadService.InitializeAsync())
        {
            return false;
        }

        var screenshot = await _screenshotService.GetScreenshotBase64Async(node);
        // A missing screenshot is logged at debug level and reported as false, not thrown.
        if (string.IsNullOrEmpty(screenshot))
        {
            _logger.Debug?.Write($"{nameof(CollectScreenshotAsync)} ::: no screenshot for {fileName}");
            return false;
        }

        // The base64 screenshot is decoded to bytes; the returned bool is the queue's answer.
        return await _uploadService.AddToQueueAsync(new DataCollectionUploadRequest
        {
            FileName = fileName,
            FileType = DataCollectionFileTypes.Image,
            Folder = Folder,
            Stream = new MemoryStream(Convert.FromBase64String(screenshot))
        }, token);
    }

    public void Dispose()
    {
        // Only an initialized service has anything queued to flush or stats to report.
        if (_uploadService.IsInitialized)
        {
            // Dispose is synchronous, so the flush is waited on here, with no token that could cut
            // it short.
            _uploadService.FlushAsync(CancellationToken.None).GetAwaiter().GetResult();
            var stats = _uploadService.GetTelemetryStats();
            // Stats are tracked only when present and telemetry is enabled.
            if (stats != null && _telemetryService.IsEnabled)
            {
                _telemetryService.TrackEvent(stats, TelemetryEventName);
            }
        }
        // The upload service is disposed whether or not it was initialized.
        _uploadService.Dispose();
    }
}
