using System.Diagnostics;
using System.IO;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

/// <summary>
/// Hands on what the analysis of an activity collected, as the data collection settings ask: the
/// summary to the robot log and the telemetry, the data to the exception dumps, to a local file,
/// and, when forced, to Orchestrator.
/// </summary>
internal class RuntimeAnalyzerCollectionService : IRuntimeAnalyzerCollectionService
{
    private readonly IFileSystemService _fileSystemService;
    private readonly IRuntimeAnalyzerConfigService _configService;
    private readonly IRuntimeDataCollectionService _dataCollectionService;
    private readonly IOrchestratorNotificationService _orchestratorNotificationService;
    private readonly IUIATelemetryService _telemetryService;
    private readonly IRuntimeAIRDataCollectionUploadService _uploadService;
    private readonly IRuntimeLoggerFactory _runtimeLoggerFactory;
    private readonly IRuntimeAnalysisRobotLogGenerator _robotLogGenerator;
    private readonly ITaggedLogger _logger;
    /// <summary>
    /// Null until Initialize runs; SendAsync then skips the robot log but still sends everything
    /// else.
    /// </summary>
    private ILogger _robotLogger;

    public RuntimeAnalyzerCollectionService(IFileSystemService fileSystemService, IRuntimeAnalyzerConfigService configService,
        IRuntimeDataCollectionService dataCollectionService, IOrchestratorNotificationService orchestratorNotificationService,
        IUIATelemetryService telemetryService, IRuntimeAIRDataCollectionUploadService uploadService, ITaggedLoggerFactory loggerFactory,
        IRuntimeLoggerFactory runtimeLoggerFactory, IRuntimeAnalysisRobotLogGenerator robotLogGenerator)
    {
        _fileSystemService = fileSystemService;
        _configService = configService;
        _dataCollectionService = dataCollectionService;
        _orchestratorNotificationService = orchestratorNotificationService;
        _telemetryService = telemetryService;
        _uploadService = uploadService;
        _runtimeLoggerFactory = runtimeLoggerFactory;
        _robotLogGenerator = robotLogGenerator;
        _logger = loggerFactory.Create<RuntimeAnalyzerCollectionService>();
    }

    /// <summary>
    /// Must run before SendAsync for the summary to reach the robot log.
    /// </summary>
    public void Initialize(IActivityContextWrapper activityContext)
    {
        _robotLogger = _runtimeLoggerFactory.CreateRobotLogger(activityContext);
    }

    /// <summary>
    /// The summary and the exception dump go unless switched off, the local file only when asked.
    /// </summary>
    public async Task SendAsync(ActivityRuntimeCollectedData collectedData, bool forceOrchestratorUpload, CancellationToken token)
    {
        // Settings may be null. Telemetry and the exception dump are opt-out, so they go when the
        // settings or the flag are missing; the local file is opt-in.
        var settings = (await _configService.GetAIRobotConfig()).DataCollectionConfig;
        foreach (var log in _robotLogGenerator.GetSummaryLog(collectedData))
        {
            _robotLogger?.Log(log.ToJson(), TraceEventType.Information);
            if (settings?.SendTelemetry != false)
            {
                _telemetryService.TrackEvent(log, A4RTelemetryEvents.RecoveryEvent);
            }
        }

        var json = collectedData.ToCloudFormat();
        if (settings?.SaveCloudDump != false)
        {
            await _dataCollectionService.SendAIRExceptionAsync(collectedData.Id + ".json", json, token);
        }

        // A forced upload writes the file even with local dumps off, because the upload takes a
        // path, not the data.
        if (settings?.SaveLocalDump == true || forceOrchestratorUpload)
        {
            // Without a configured folder the file goes to the temp folder, under the same name as
            // the exception dump.
            var path = Path.Combine(_uploadService.SaveFolderPath ?? Path.GetTempPath(), collectedData.Id + ".json");
            // A failed write only logs a warning and skips the file upload; the Orchestrator
            // notification below still goes.
            if (!_fileSystemService.TryWriteAllText(path, json))
            {
                _logger.Warning?.Write("Could not save the collected data to " + path);
            }
            else if (forceOrchestratorUpload)
            {
                await _uploadService.UploadFileAsync(path, token);
            }
        }

        if (forceOrchestratorUpload)
        {
            await SendToOrchestratorAsync(collectedData, token);
        }
    }

    public Task<bool> SendToOrchestratorAsync(ActivityRuntimeCollectedData collectedData, CancellationToken token) =>
        _orchestratorNotificationService.NotifyRecovery(collectedData, token);

    public Task FlushAsync(CancellationToken token) => _uploadService.FlushAsync(token);
}
