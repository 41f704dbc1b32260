/*
 * Backs a recovery side panel shown in a web view: it loads a recovery summary JSON from a folder,
 * checks that it belongs to the open project, and reports healed and unhealed issue counts.
 * SetProjectId should run before LoadHealingFiles, which stores the folder and summary that
 * OnWebViewPanelLoaded later uses to send the panel its initial path and strategy list. Messages
 * from the panel enter through HandleMessageFromWebView, pass through the transport and
 * communication created on panel load, and are dispatched in OnMessageReceived. Selecting a
 * collection loads its runtime data and highlights the matching activity, and that data is then
 * handed to every later message handler.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Studio.Activities.Api.AiRobot;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.RecommendationHandlers;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.Messages;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.MessageHandlers;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.Implementation;

internal class RecoveryPanelImpl : IRecoveryPanelImpl, IAiRobotClient
{
    /// <summary>
    /// File name looked up directly inside the chosen folder by LoadSummary.
    /// </summary>
    private const string MetadataFileName    = "recovery-data-summary.json";
    /// <summary>
    /// Key of the metadata entry whose data items are counted as recovery issues in
    /// LoadHealingFiles.
    /// </summary>
    private const string RecoveryMetadataKey = "uia_recovery_files";

    private readonly ITaggedLogger                       _logger;
    private readonly RecoveryPanelMessageHandlers        _messageHandlers;
    private readonly IRecommendationHandlerCollection    _recommendationHandlers;
    private readonly Lazy<IWindowService>                _windowService;
    private readonly IWorkflowService                    _workflowService;
    private readonly IDispatcherService                  _dispatcher;
    private readonly IUIATelemetryService                _telemetryService;

    /// <summary>
    /// Set in OnWebViewPanelLoaded; null until the panel has loaded.
    /// </summary>
    private ICommunication?       _communication;
    /// <summary>
    /// Folder and summary are stored together, and only after a summary has loaded and matched the
    /// project, so a failed load keeps the previous ones.
    /// </summary>
    private string?               _folderPath;
    private string?               _projectId;
    /// <summary>
    /// File and parsed data of the collection last selected in the panel; a selection whose data
    /// loads as null leaves both unchanged.
    /// </summary>
    private string?               _loadedContentFile;
    private ActivityRuntimeCollectedData? _loadedContent;
    private WebViewTransport?     _transport;
    private RecoverySummaryCollection? _summary;

    public WebViewSource WebViewSource { get; } = new("UiPath.UIAutomation.Design.RecoveryPanel");

    public RecoveryPanelImpl(
        IWorkflowService                    workflowService,
        ITaggedLoggerFactory                loggerFactory,
        Lazy<IWindowService>                windowService,
        IRecommendationHandlerCollection    recommendationHandlers,
        RecoveryPanelMessageHandlers        messageHandlers,
        IDispatcherService                  dispatcher,
        IUIATelemetryService                telemetryService)
    {
        _logger                 = loggerFactory.Create<RecoveryPanelImpl>();
        _recommendationHandlers = recommendationHandlers;
        _workflowService        = workflowService;
        _messageHandlers        = messageHandlers;
        _windowService          = windowService;
        _dispatcher             = dispatcher;
        _telemetryService       = telemetryService;
    }

    /// <summary>
    /// Requires OnWebViewPanelLoaded to have run first; before that _transport is null and the
    /// null-forgiving access throws NullReferenceException.
    /// </summary>
    public Task<string?> HandleMessageFromWebView(string message)
    {
        return _transport!.HandleMessage(message);
    }

    public async Task<HealingFilesSummary?> LoadHealingFiles(string? folderPath)
    {
        var summary = await LoadSummary(folderPath);

        if (summary == null)
        {
            return null;
        }

        // string.Equals compares ordinally and treats two nulls as equal, so a summary without
        // project information passes only when no project id was set.
        if (!string.Equals(_projectId, summary.Information?.ProjectId))
        {
            if (_windowService.Value is { } windowService)
            {
                // The info dialog is shown on the dispatcher thread and awaited before null is
                // returned, so nothing from this folder is stored.
                await _dispatcher.InvokeAsync(async () =>
                {
                    await windowService.ShowInfoAsync(UiPath_UIAutomationNext.AIRobots_Invalid_ProjectId);
                });
            }
            else
            {
                _logger.Debug?.Write("WindowService is null");
            }

            return null;
        }

        _folderPath = folderPath;
        _summary    = summary;

        // Only the first metadata entry with the recovery key is counted; when none exists, all
        // counts are zero.
        var recoveryMetadata = _summary?.Metadata?.FirstOrDefault(mp => mp.Key == RecoveryMetadataKey);
        int faulted          = recoveryMetadata?.Data?.Count ?? 0;
        int healed           = recoveryMetadata?.Data?.Count(d => d.RecoverySuccessful) ?? 0;
        // Example: 5 data items with 3 successful give healed 3 and notHealed 2;
        // FaultedIssuesCount receives notHealed, not the total of 5.
        int notHealed        = faulted - healed;

        SendLoadHealingFileTelemetry(_summary);

        return new()
        {
            FaultedIssuesCount = notHealed,
            HealedIssuesCount  = healed,
        };
    }

    /// <summary>
    /// Each call replaces the transport and communication and subscribes OnMessageReceived to the
    /// new one. The initialize message is sent only when LoadHealingFiles has already stored a
    /// folder that still exists, so files loaded after the panel opens are not announced here.
    /// </summary>
    public void OnWebViewPanelLoaded(Func<string, Task<string?>> sendMessageAction)
    {
        _transport     = new WebViewTransport(sendMessageAction);
        _communication = new Communication(_transport, RequestTypeProvider.Instance, _logger);

        _communication.MessageReceived += OnMessageReceived;

        if (string.IsNullOrWhiteSpace(_folderPath))
        {
            return;
        }

        if (!Directory.Exists(_folderPath))
        {
            return;
        }

        _communication?.Send(new InitializePanel
        {
            Path = _folderPath,
            StrategyConfiguration = _recommendationHandlers
                                    .GetStrategiesWithHandlers()
                                    .Select(strategyId => new ApplicableStrategy
                                    {
                                        Applicable = _summary?.Information?.IsFromCodedWf != true,
                                        StrategyId = strategyId, 
                                    })
                                    .ToList()
        });
    }

    public void SetProjectId(string? projectId)
    {
        _projectId = projectId;
    }

    /// <summary>
    /// CollectionSelected is handled here and started without awaiting; any other non-null message
    /// goes to the handler registered for its runtime type, and a type with no handler is ignored.
    /// </summary>
    private void OnMessageReceived(ICommunication sender, IPayload payload)
    {
        IBaseMessage? data = payload.Data;

        switch (data)
        {
            case CollectionSelected collectionSelected:
                CollectionSelectedAsync(collectionSelected).DoNotAwait();
                return;

            case null:
                _logger.Warning?.Write($"Invalid data received from recovery panel.");
                return;
        }

        // Use message handler if available
        var handler = _messageHandlers.GetHandler(data.GetType());

        if (handler != null)
        {
            // Handlers get the state as it stands at this moment, so a message arriving before a
            // selection's data has loaded sees the previous or null content.
            handler.Handle(_summary, _loadedContentFile, _loadedContent, data, _communication)
                   .DoNotAwait();
        }
    }

    /// <summary>
    /// Any exception is logged rather than rethrown, since the caller does not await this task.
    /// </summary>
    private async Task CollectionSelectedAsync(CollectionSelected collectionSelected)
    {
        try
        {
            var content = await
                AnalysisDataProvider.GetCollectedDataAsync(_folderPath!, collectionSelected.Path);

            if (content == null)
            {
                return;
            }

            // Both fields are set once the data has loaded and before focusing, so a failed
            // highlight does not undo the selection.
            _loadedContentFile = AnalysisDataProvider.GetCollectedDataFile(_folderPath!, collectionSelected.Path);
            _loadedContent     = content;

            await FocusActivity(content);
        }
        catch (Exception ex)
        {
            _logger.Error?.Write("Error loading content. " + ex.Message);
        }
    }
    
    /// <summary>
    /// Returns false when the data names no workflow or activity, or when highlighting throws; true
    /// once the highlight call completes.
    /// </summary>
    private async Task<bool> FocusActivity(ActivityRuntimeCollectedData content)
    {
        try
        {
            (string? workflowPath, string? activityId) = content.GetWorkflowNameAndActivityRef();

            if (string.IsNullOrWhiteSpace(workflowPath) || string.IsNullOrWhiteSpace(activityId))
            {
                return false;
            }

            await _workflowService.HighlightActivity(workflowPath, activityId);
        }
        catch
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Every missing folder, missing file or unparsable JSON yields null; read errors from
    /// ReadAllText are not caught here and reach the caller.
    /// </summary>
    private async Task<RecoverySummaryCollection?> LoadSummary(string? folderPath)
    {
        if (string.IsNullOrWhiteSpace(folderPath))
        {
            return null;
        }

        // Relative paths are resolved against the process's current directory.
        string fullPath = Path.GetFullPath(folderPath);

        if (!Directory.Exists(fullPath))
        {
            return null;
        }

        string filePath = Path.Combine(fullPath, MetadataFileName);

        if (!File.Exists(filePath))
        {
            return null;
        }

        // The synchronous read runs on a thread-pool thread so the caller's thread is not blocked.
        string jsonString = await Task.Run(() => File.ReadAllText(filePath));

        try
        {
            return jsonString.ToObject<RecoverySummaryCollection>(settings: AnalysisJsonSerializerSettings.Settings);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Skipped when there is no summary or its Id is null or whitespace; organization, tenant and
    /// job ids may be null when the summary has no information section.
    /// </summary>
    private void SendLoadHealingFileTelemetry(RecoverySummaryCollection? summary)
    {
        if (summary is null || summary.Id.IsNullOrWhiteSpace())
        {
            return;
        }

        _telemetryService.TrackEvent(new RecoveryDataLoadedEvent
        {
            RecoveredOrganizationId = summary.Information?.OrganizationId,
            RecoveredTenantId       = summary.Information?.TenantId,
            RecoveryDataId          = summary.Id,
            JobId                   = summary.Information?.JobId,
        }, "A4R.ActivityRecoveryLoaded");
    }
}
