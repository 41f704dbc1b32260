/*
 * Collects per-activity runtime data (targets, timings, masked input values and screenshots) for
 * UI automation activities, and passes it to the robot's profiling collector and an upload queue.
 * Initialize must run first: it reads the job's data collection options, checks robot features and
 * creates the shared screen list, telemetry counters and screenshot lock. ActivityStart stores a
 * record per activity instance id in a concurrent dictionary. The target search, verification and
 * data setters then add to that record, and ActivityEnd or ActivityFaulted finishes it, logs it as
 * JSON and removes it. FlushAsync uploads pending files and sends a single telemetry event.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UiPath.Robot.Activities.Api;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationCore.Services;
using UiPath.UIAutomationNext.Activities.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Extensions;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.Shared.Recorder.WindowsApi;

namespace UiPath.UIAutomationNext.Activities.Services;

internal class RuntimeDataCollectionService : IRuntimeDataCollectionService
{
    /// <summary>
    /// Built once and shared by every JSON write in LogProfilingData, so all profiling records use
    /// the same contract resolver, default-value skipping and enum naming.
    /// </summary>
    private static readonly JsonSerializerSettings s_jsonSerializerSettings = GetSerializerSettings();

    /// <summary>
    /// Starts as a fresh options object and is replaced only by LoadRobotFlags. IsEnabled and every
    /// public entry point read from it.
    /// </summary>
    public RuntimeDataCollectionOptions CollectionOptions { get; private set; } = new();

    private readonly IRuntimeDataCollectionUploadService _uploadService;
    private readonly IDriverService _driverService;
    private readonly IDriverBrowserService _driverBrowserService;
    private readonly IUiDpiService _uiDpiService;
    private readonly IEnvironmentService _environmentService;
    private readonly IVisionService _visionService;
    private readonly IImageService _imageService;
    private readonly ISelectorService _selectorService;
    private readonly ITaggedLogger _logger;
    /// <summary>
    /// In-flight records keyed by activity instance id. ActivityStart adds or overwrites an entry
    /// and ActivityEndInternal removes it, so the other setters only reach activities that have
    /// started and not yet ended.
    /// </summary>
    private readonly ConcurrentDictionary<string, ActivityDataCollection> _collectedData = [];

    private IProfilingCollector? _profilingCollector;
    private List<IScreenInfo>? _screens;
    /// <summary>
    /// Last screenshot that was queued, kept so that a near-identical capture can reuse its file
    /// name instead of being uploaded again.
    /// </summary>
    private PreviousScreenshotInfo? _previousScreenshot;
    /// <summary>
    /// Created in Initialize only when collection is enabled, and used by
    /// TryReusePreviousScreenshot when it swaps the previous screenshot.
    /// </summary>
    private object? _previousScreenshotLockObject;
    private bool _isProfilingLimitReached;
    private bool _isProfilingLimitReachedSupported;
    /// <summary>
    /// Held as an int so SendTelemetry can flip it from 0 to 1 with Interlocked.CompareExchange and
    /// run its body at most once.
    /// </summary>
    private int _isTelemetrySent;
    private string? _jobId;
    private string? _folderId;
    private RuntimeDataCollectionTelemetryStats? _telemetryStats;

    public RuntimeDataCollectionService(
        IRuntimeMonitorDataCollectionUploadService uploadService,
        IDriverService driverService,
        IDriverBrowserService driverBrowserService,
        IUiDpiService uiDpiService,
        IEnvironmentService environmentService,
        IVisionService visionService,
        IImageService imageService,
        ISelectorService selectorService,
        ITaggedLoggerFactory loggerFactory)
    {
        _uploadService = uploadService;
        _driverService = driverService;
        _driverBrowserService = driverBrowserService;
        _uiDpiService = uiDpiService;
        _environmentService = environmentService;
        _visionService = visionService;
        _imageService = imageService;
        _selectorService = selectorService;
        // The logger is tagged with this type. Log writes to it only when its Debug writer is
        // available.
        _logger = loggerFactory.Create<RuntimeDataCollectionService>();
    }

    #region Interface

    public bool IsInitialized { get; private set; }

    /// <summary>
    /// True when either runtime profiling or exception upload is on. InitializeInternal can turn
    /// runtime off while exception upload stays on.
    /// </summary>
    public bool IsEnabled => CollectionOptions.RuntimeOptions.Enabled || CollectionOptions.ExceptionOptions.Enabled;

    public void Initialize(IExecutorRuntime executorRuntime)
    {
        if (IsInitialized)
            return;

        Log(nameof(Initialize));
        // Because the flag is set here, a failed or disabled initialization is final: later calls
        // return at the first check and never re-read the options.
        IsInitialized = true; // Set the flag before early returns so the service does not retry on the next call.

        if (executorRuntime is null)
        {
            Log("EXIT INITIALIZE ::: MISSING executor runtime");
            return;
        }

        // Robots without this feature flag get no setup, so CollectionOptions keeps its initial
        // values.
        if (!executorRuntime.HasFeature("RunningJobInformationV9"))
        {
            Log("EXIT INITIALIZE ::: Robot does not meet min version");
            return;
        }

        // Loads the options and job identifiers. The enabled check after it reflects both the job
        // arguments and whether profiling is active.
        InitializeInternal(executorRuntime);

        if (!IsEnabled)
        {
            Log("EXIT INITIALIZE ::: data collection NOT enabled");
            return;
        }

        Log($"INITIALIZE OK ::: JobId = {_jobId}");

        // Monitor Data Collection private parameters
        _screens = _uiDpiService?.GetScreenInfos().ToList();
        // The telemetry counters and the screenshot lock exist only past this point. Later code
        // dereferences them with the null-forgiving operator and relies on the Enabled checks to
        // block calls when initialization stopped early.
        _telemetryStats = new();
        _previousScreenshotLockObject = new();

        // Passes the folder and job ids to the upload service so that uploads are placed under
        // this job.
        _uploadService.Initialize(_folderId, _jobId);
    }

    /// <summary>
    /// Records the application card's start as its own profiling entry, counted and timed like an
    /// activity but never stored in the dictionary.
    /// </summary>
    public void ApplicationCardStart(string activityInstanceId, IApplicationCardRuntimeData runtimeData)
    {
        if (!CollectionOptions.RuntimeOptions.Enabled)
            return;

        if (IsProfilingLimitReached())
            return;

        // The browser type from the card's target application tells SaveScreenshot directly
        // whether to check for a blocking browser dialog.
        var startData = TargetAppDataCollection.FromRuntimeData(runtimeData);

        _telemetryStats!.ActivityCount++;

        Stopwatch stopWatch = Stopwatch.StartNew();
        startData.Screenshot = SaveScreenshot(
            runtimeData.MainWindow?.NodeX,
            runtimeData.TargetApplication.BrowserType != NBrowserType.None);
        stopWatch.Stop();
        // The duration covers only the screenshot capture, measured in whole milliseconds.
        startData.Duration = stopWatch.ElapsedMilliseconds;

        LogProfilingData(activityInstanceId, startData);
    }

    /// <summary>
    /// Opens the record for one activity run. Later calls for the same id update it until
    /// ActivityEnd removes it.
    /// </summary>
    public void ActivityStart(IRuntimeDataCollectionContext runtimeContext, IActivityData activityData)
    {
        if (!CollectionOptions.RuntimeOptions.Enabled)
            return;

        if (IsProfilingLimitReached())
            return;

        // Copies the context values at start. ActivityEndInternal refreshes the delay after,
        // scope, input-element flag and target, because they can change while the activity runs.
        var activityDataCollection = new ActivityDataCollection
        {
            ActivityInstanceId = runtimeContext.ActivityInstanceId,
            ActivityType = runtimeContext.ActivityName,
            DelayBefore = runtimeContext.DelayBefore,
            DelayAfter = runtimeContext.DelayAfter,
            Timeout = runtimeContext.Timeout,
            ContinueOnError = runtimeContext.ContinueOnError,
            ExecuteData = activityData,
            RuntimeContext = runtimeContext,
            IsInputElementSet = runtimeContext.IsInputUiElementUsed,
            ScopeIdentifier = runtimeContext.ScopeIdentifier
        };

        _telemetryStats!.ActivityCount++;

        // The record's own stopwatch adds up only the time spent collecting data, so this block
        // and the later setters that restart it measure collection overhead rather than the
        // activity itself.
        activityDataCollection.StopWatch.Start();
        {
            // Target
            activityDataCollection.Target = TargetDataCollection.FromTargetAnchorable(runtimeContext.Target);

            // If target is password element replace the text with dots
            if (activityData is ITypeIntoData typeIntoData &&
                (typeIntoData.IsPassword || typeIntoData.IsSecureText || activityDataCollection.Target?.ElementType == UIElementType.Password))
            {
                // replace the password with some dummy text
                var maskedText = typeIntoData.Text.ToPasswordMask();
                // The same masked string is passed to both clone arguments. For example, a
                // password "abc" is never stored, only its mask.
                activityDataCollection.ExecuteData = typeIntoData.Clone<ITypeIntoData>(maskedText, maskedText);
            }

            // Semantic replace data
            if (activityDataCollection.Target?.SemanticElementType == NSemanticElementType.PasswordField &&
                activityDataCollection.ExecuteData is ISetValueData executeData)
            {
                // A second masking pass for the semantic model: a target classified as a password
                // field masks a set-value payload even when the type-into flags were not set.
                activityDataCollection.ExecuteData = executeData.Clone<ISetValueData>(executeData.Value.ToPasswordMask());
            }
        }
        // Stored before the stopwatch stops. An existing entry with the same id is overwritten,
        // not merged.
        _collectedData[runtimeContext.ActivityInstanceId] = activityDataCollection;
        activityDataCollection.StopWatch.Stop();
    }

    public void SetActivityData(string activityInstanceId, IActivityData data)
    {
        if (!TryGetCollectedData(activityInstanceId, out var runtimeData))
            return;

        // This replaces the stored execute data. Type-into password text is masked here as in
        // ActivityStart, and the end step re-masks semantic password values.
        if (data is ITypeIntoData typeIntoData &&
            (typeIntoData.IsPassword || typeIntoData.IsSecureText || runtimeData!.Target?.ElementType == UIElementType.Password))
        {
            var maskedText = typeIntoData.Text.ToPasswordMask();
            data = typeIntoData.Clone<ITypeIntoData>(maskedText, maskedText);
        }

        runtimeData!.ExecuteData = data;
    }

    /// <summary>
    /// Adds a second target and its scope to a started activity. A null target or an unknown or
    /// finished activity id leaves the record unchanged.
    /// </summary>
    public void SetSecondaryTarget(IRuntimeDataCollectionContext runtimeContext, ITargetAnchorable target)
    {
        if ((target is null) ||
            !TryGetCollectedData(runtimeContext.ActivityInstanceId, out var runtimeData))
            return;

        runtimeData.SecondaryTarget = TargetDataCollection.FromTargetAnchorable(target);
        runtimeData.SecondaryScopeIdentifier = runtimeContext.ScopeIdentifier;
    }

    public void SetVerification(IRuntimeDataCollectionContext runtimeContext, IVerifyExecutionRuntimeContext verifyExecutionRuntimeContext)
    {
        if (!TryGetCollectedData(runtimeContext.ActivityInstanceId, out var runtimeData))
            return;

        // Only the conversion of the verification context is timed and added to the record's
        // collection time.
        runtimeData.StopWatch.Start();

        runtimeData.VerifyOptions = VerifyDataCollection.From(verifyExecutionRuntimeContext);

        runtimeData.StopWatch.Stop();
    }

    /// <summary>
    /// Sends an exception JSON document through the upload queue under the exceptions folder. It
    /// depends only on the exception option, so it still works when runtime profiling was switched
    /// off.
    /// </summary>
    public async Task SendAIRExceptionAsync(string fileName, string json, CancellationToken token)
    {
        if (!CollectionOptions.ExceptionOptions.Enabled)
            return;

        await _uploadService.AddToQueueAsync(new DataCollectionUploadRequest
        {
            Stream = json.ToMemoryStream(),
            FileName = fileName,
            FileType = "AIRException",
            Folder = RuntimeDataCollectionFolder.Exceptions.ToString()
        }, token);
    }

    public async Task FlushAsync(string? profilerFilePath, CancellationToken token)
    {
        if (!IsEnabled)
            return;

        Log("FlushAsync: dispose previous screenshot");
        // Releases the cached previous screenshot before the final uploads. It is disposed but not
        // cleared, so screenshots taken after flushing compare against a disposed image.
        _previousScreenshot?.Dispose();

        // If the token is cancelled while uploads are pending, the callback still sends telemetry.
        // Registering on an already-cancelled token runs the callback at once. The CompareExchange
        // guard in SendTelemetry stops a second send when the normal path also reaches it.
        token.Register(SendTelemetry);

        if (!string.IsNullOrWhiteSpace(profilerFilePath))
        {
            Log($"FlushAsync: {profilerFilePath}");
            // The profiler file is uploaded before the queue is flushed. A cancellation here skips
            // the queue flush and leaves telemetry to the registered callback.
            await _uploadService.UploadFileAsync(profilerFilePath, token);

            if (token.IsCancellationRequested)
                return;
        }

        await _uploadService.FlushAsync(token);

        if (token.IsCancellationRequested)
            return;

        SendTelemetry();
    }

    /// <summary>
    /// Starts a search entry for the given target with a screenshot of the scope, and returns the
    /// elapsed value of the collection scope to the caller. It returns 0 when there is nothing to
    /// record.
    /// </summary>
    public int FindTargetStart(IRuntimeDataCollectionContext runtimeContext, ITargetAnchorable target)
    {
        if ((target is null) ||
            !TryGetCollectedData(runtimeContext.ActivityInstanceId, out var runtimeData))
            return 0;

        using var scope = new ActivityDataCollectionScope(runtimeData!, verify: true);
        // The entry is appended rather than keyed, so repeated searches for the same target keep
        // separate entries. FindTargetEnd completes the most recent one with a matching target id.
        runtimeData!.TargetSearch.Add(new FindTargetDataCollection
        {
            TargetId = target.Guid,
            StartScreenshot = SaveScreenshot(runtimeContext.ScopeNode, IsBrowser(runtimeContext))
        });

        return scope.Elapsed;
    }

    /// <summary>
    /// Like FindTargetStart, but for an element passed in directly. The entry has no target id, so
    /// FindTargetEnd, which matches by target id, does not complete it.
    /// </summary>
    public int FindTargetByInputElement(string activityInstanceId, IUiNodeX? inputNode)
    {
        if ((inputNode is null) ||
            !TryGetCollectedData(activityInstanceId, out var runtimeData))
            return 0;

        using var scope = new ActivityDataCollectionScope(runtimeData!, verify: true);
        runtimeData!.TargetSearch.Add(new FindTargetDataCollection
        {
            StartScreenshot = SaveScreenshot(inputNode),
            IsInputUiElement = true
        });

        return scope.Elapsed;
    }

    public void FindTargetEnd(string activityInstanceId, ITargetAnchorable? target, ISearchResult? result)
    {
        // The end step needs a target, a live record and at least one started search. Otherwise
        // there is nothing to close.
        if ((target is null) ||
            !TryGetCollectedData(activityInstanceId, out var runtimeData) ||
            runtimeData!.TargetSearch.Count == 0)
            return;

        var startData = runtimeData.TargetSearch.LastOrDefault(d => d.TargetId == target.Guid);
        if (startData is null)
            return;

        runtimeData.StopWatch.Start();

        // Only successful searches record steps and an end screenshot. A failed search records
        // just the end time.
        startData.End = DateTime.UtcNow;
        if (result?.Target?.UiNode is not null)
        {
            var sb = new StringBuilder();
            // Joins the target's search step with each anchor's step. For example, a target step
            // "A" with anchors "B" and "C" gives "A, B, C".
            sb.Append(result.Target.SearchStep);
            if (!result.Anchors.IsNullOrEmpty())
                result.Anchors.ForEach(a => sb.Append($", {a.SearchStep}"));

            startData.SearchSteps = sb.ToString();
            // Here the browser flag comes from the target's scope selector, unlike the start
            // screenshot, which uses the activity's application data.
            startData.EndScreenshot = SaveScreenshot(result.Target.UiNode, IsBrowser(result.Target.Target));
        }

        runtimeData.StopWatch.Stop();
    }

    /// <summary>
    /// Both public endings share ActivityEndInternal. Only this one returns the elapsed collection
    /// time, and only ActivityFaulted passes an exception.
    /// </summary>
    public int ActivityEnd(string activityInstanceId, CancellationToken token)
    {
        return ActivityEndInternal(activityInstanceId, token: token);
    }

    public void ActivityFaulted(string activityInstanceId, Exception ex, CancellationToken token)
    {
        ActivityEndInternal(activityInstanceId, ex, token);
    }

    #endregion

    #region Internal

    /// <summary>
    /// Completes and logs one activity record. The record is removed from the dictionary inside the
    /// scope, so repeated end calls for the same id return 0 and log nothing.
    /// </summary>
    private int ActivityEndInternal(string activityInstanceId, Exception? ex = null, CancellationToken token = default)
    {
        if (!TryGetCollectedData(activityInstanceId, out var dataCollection))
            return 0;

        int elapsed = 0;
        using (var scope = new ActivityDataCollectionScope(dataCollection!, verify: false, updateDynamicData: true))
        {
            // Update dynamic data
            if (dataCollection.RuntimeContext.Target is not null &&
                dataCollection.Target?.SearchSteps != dataCollection.RuntimeContext.Target.SearchSteps)
            {
                dataCollection.Target = TargetDataCollection.FromTargetAnchorable(dataCollection.RuntimeContext.Target);
            }

            dataCollection.IsInputElementSet = dataCollection.RuntimeContext.IsInputUiElementUsed;
            dataCollection.ScopeIdentifier = dataCollection.RuntimeContext.ScopeIdentifier;
            dataCollection.DelayAfter = dataCollection.RuntimeContext.DelayAfter;

            // Semantic replace data
            if (dataCollection.ExecuteData is ISetValueData executeData &&
                executeData.Element?.ElementType == NSemanticElementType.PasswordField)
            {
                // Repeats the semantic password masking, because SetActivityData may have replaced
                // ExecuteData with an unmasked set-value payload after ActivityStart.
                dataCollection.ExecuteData = executeData.Clone<ISetValueData>(executeData.Value.ToPasswordMask());
            }

            if (!token.IsCancellationRequested)
            {
                // With a live token, the record gets an after-execution screenshot and the
                // exception data. With a cancelled token both are skipped and only the
                // cancellation flag is set, which in that branch is always true.
                dataCollection.AfterExecuteScreenshot = SaveScreenshot(dataCollection);
                dataCollection.Exception = ex.ToTelemetryException();
            }
            else
            {
                dataCollection.IsCanceled = token.IsCancellationRequested;
            }

            _collectedData.TryRemove(dataCollection.ActivityInstanceId, out _);

            elapsed = scope.Elapsed;
        }

        // Logged after the scope is disposed, so the JSON holds whatever the scope sets when it
        // closes.
        LogProfilingData(dataCollection.ActivityInstanceId, dataCollection);

        return elapsed;
    }

    /// <summary>
    /// Tries the nodes in order and keeps the first successful screenshot: the executed element's
    /// node, then the input node, then the scope node. A null node or failed capture moves on to
    /// the next.
    /// </summary>
    private ScreenshotDataCollection? SaveScreenshot(ActivityDataCollection dataCollection)
    {
        var runtimeContext = dataCollection.RuntimeContext;
        var isBrowser = IsBrowser(runtimeContext);

        return SaveScreenshot(dataCollection.ExecuteData?.NodeX, isBrowser) ??
               SaveScreenshot(runtimeContext.InputNode, isBrowser) ??
               SaveScreenshot(runtimeContext.ScopeNode, isBrowser);
    }

    /// <summary>
    /// Works out which screen to capture for a node and returns the capture data, or null at any
    /// failed step. Exceptions are traced, logged and turned into null, so a screenshot never fails
    /// the activity.
    /// </summary>
    private ScreenshotDataCollection? SaveScreenshot(IUiNodeX? node, bool? isBrowser = null)
    {
        try
        {
            Log($"SaveScreenshot ::: START with isBrowser={isBrowser}");
            if (node is null)
            {
                Log("SaveScreenshot ::: EXIT null node");
                return null;
            }

            using var nodeScope = new UiNodeCancellationScope(node, 0);

            var topParent = _driverService.GetTopParent(node);
            if (topParent is null)
            {
                Log("SaveScreenshot ::: EXIT null topParent");
                return null;
            }

            using var topParentScope = new UiNodeCancellationScope(topParent, 0);

            Rectangle? position = null;
            bool isBlockedByDialog = false;
            // When the caller could not tell whether this is a browser, the top parent window's
            // browser type decides.
            isBrowser ??= _driverService.GetBrowserType(topParent) != NBrowserType.None;
            if (isBrowser == true)
            {
                Log("SaveScreenshot ::: isBrowser TRUE");
                isBlockedByDialog = _driverBrowserService.IsBrowserBlockedByDialog(topParent);
                Log($"SaveScreenshot ::: isBrowserBlockedByDialog={isBlockedByDialog}");

                if (isBlockedByDialog)
                {
                    // replace the position with top parent and take screenshot of the whole browser
                    position = _driverService.GetPosition(topParent, updateFromDriver: true);
                    Log($"SaveScreenshot ::: topParent position ={position}");
                    if (!position.HasValue)
                    {
                        Log("SaveScreenshot ::: EXIT BROWSER BLOCKED no top parent position");
                        return null;
                    }
                }
            }

            bool usePrimaryScreen = false; // default mode
            if (position is null)
            {
                // Normal case: the node's own bounds, refreshed from the driver.
                position = _driverService.GetPosition(node, updateFromDriver: true);
                if (position is null)
                {
                    if (!_driverService.IsDesktop(node))
                    {
                        Log("SaveScreenshot ::: isDesktop is FALSE");
                        return null;
                    }

                    // fallback mode for desktop activities (recorded on anchor but driver doesn't work with anchors)
                    usePrimaryScreen = true;
                }
            }

            // The file name comes from the current UTC tick count, so names are distinct only down
            // to tick resolution. TargetArea may stay null in primary-screen mode.
            var data = new ScreenshotDataCollection
            {
                TargetArea = position,
                FileName = $"{DateTime.UtcNow.Ticks}.png",
                UsePrimaryScreen = usePrimaryScreen,
                IsBrowserBlockedByDialog = isBlockedByDialog
            };
            Log($"SaveScreenshot ::: TargetArea={position}, FileName={data.FileName}, usePrimaryScreen={data.UsePrimaryScreen}, isBlockedByDialog={data.IsBrowserBlockedByDialog}");

            // _screens is filled in Initialize only when collection is enabled, so this guards
            // calls made when it was never set.
            if (_screens is null)
            {
                Log("SaveScreenshot ::: EXIT NO CACHED SCREENS");
                return null;
            }

            // determine the screen either primary (for activities with no screenshot) or the rule (mode per monitor aware)
            var screen = usePrimaryScreen
                ? _screens.FirstOrDefault(s => s.IsPrimary)
                : _screens.GetScreen(position.Value, DpiAwareness.PerMonitorAware);

            if (screen is null)
            {
                Log("SaveScreenshot ::: EXIT NO SCREEN");
                return null;
            }
            // The image captured later is the whole working area of the chosen screen. TargetArea
            // only records where the element lies within it.
            data.ScreenArea = screen.PerMonitorAwareWorkingArea;
            Log($"SaveScreenshot ::: ScreenArea={data.ScreenArea}");

            SaveScreenshot(data, node);

            return data;
        }
        catch (Exception ex)
        {
            ex.Trace();
            Log($"{ex}");
            return null;
        }
    }

    private void SaveScreenshot(ScreenshotDataCollection dataCollection, IUiNodeX node)
    {
        // Counts capture attempts, including ones where no image comes back.
        _telemetryStats!.ScreenshotsTaken++;

        var image = _imageService.GetScreenshot(dataCollection.ScreenArea);
        if (image is null)
        {
            Log("SaveScreenshot ::: EXIT NO IMAGE");
            return;
        }

        Log("SaveScreenshot: " + dataCollection.FileName);

        // On a match the record points to the earlier file and the new bitmap is disposed here.
        // Otherwise the image goes to the upload queue, which is not awaited.
        if (TryReusePreviousScreenshot(image, dataCollection.FileName, out var previousFileName))
        {
            dataCollection.FileName = previousFileName!;
            image.Dispose();
            return;
        }

        _uploadService.AddImageToQueueAsync(dataCollection.FileName, image);
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Once the collector reports the limit, the cached flag stays true and later calls stop asking
    /// it. Robots without the ProfilingV2 feature never report it.
    /// </summary>
    private bool IsProfilingLimitReached()
    {
        // if remove this, we will not be able to notice if profiling limit was reached mid-execution
        // and might report data after profiling limit was reached.
        if (!_isProfilingLimitReached && _isProfilingLimitReachedSupported)
        {
            _isProfilingLimitReached = GetIsProfilingLimitReachedFromProfilingCollector();
        }

        return _isProfilingLimitReached;
    }

    private bool TryGetCollectedData(string activityInstanceId, out ActivityDataCollection? dataCollection)
    {
        dataCollection = null;
        // Reads only the cached limit flag, so setters and end calls stop once a start call has
        // seen the limit, without asking the collector again.
        if (!CollectionOptions.RuntimeOptions.Enabled || _isProfilingLimitReached)
            return false;

        return _collectedData.TryGetValue(activityInstanceId, out dataCollection);
    }

    /// <summary>
    /// Kept in a separate non-inlined method, together with LoadRobotFlags, LogProfilingData and
    /// the limit getter, so the code that touches robot API members runs only after the feature
    /// checks in Initialize.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InitializeInternal(IExecutorRuntime executorRuntime)
    {
        LoadRobotFlags(executorRuntime);

        _profilingCollector = executorRuntime.ProfilingCollector;
        if (_profilingCollector?.IsProfilingEnabled != true)
        {
            // Runtime collection needs an active profiling collector. Exception upload does not,
            // so it can stay enabled.
            CollectionOptions.RuntimeOptions.Enabled = false;
        }

        if (!IsEnabled)
        {
            Log($"{nameof(InitializeInternal)} ::: _isEnabled={IsEnabled} - Orchestrator flag is OFF or Profiling is OFF");
            return;
        }

        _jobId = executorRuntime.RunningJobInformation?.JobId.ToString();
        _folderId = executorRuntime.RunningJobInformation?.FolderId.ToString();
        // The limit is queried later only when the robot supports this feature.
        _isProfilingLimitReachedSupported = executorRuntime.HasFeature("ProfilingV2");
        Log($"_profilingCollector.IsProfilingEnabled is {IsEnabled}");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LogProfilingData(string activityInstanceId, object data)
    {
        // Writes compact JSON using the shared settings. For example, a property with its default
        // value is left out and enum values appear as names.
        string json = data.ToJson(Formatting.None, s_jsonSerializerSettings);
        _profilingCollector!.LogProfilingData(activityInstanceId, json);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LoadRobotFlags(IExecutorRuntime executorRuntime)
    {
        var internalArgs = executorRuntime.RunningJobInformation?.InternalArgumentsDictionary;
        bool isEnabled = false;

        if (internalArgs is not null)
        {
            // Accepts the options under either key spelling. The first key found wins, and a value
            // that does not parse gives default options.
            if (internalArgs.TryGetValue("dataCollectionOptions", out string? argOptions) ||
                internalArgs.TryGetValue("DataCollectionOptions", out argOptions))
            {
                CollectionOptions = argOptions.ToObject<RuntimeDataCollectionOptions>() ?? new();
                isEnabled = CollectionOptions.RuntimeOptions.Enabled;

                Log($"IsEnabledByRobotFlags ::: InternalArgumentsDictionary -> {CollectionOptions}");
            }
        }

        // The environment variable applies only when the job arguments did not enable runtime
        // collection, and then it turns on both runtime and exception collection. For example,
        // arguments with only exceptions enabled plus the variable set give both enabled.
        if (!isEnabled && _environmentService.IsEnabled("UIPATH_UIA_DATA_COLLECTION"))
        {
            CollectionOptions = new()
            {
                RuntimeOptions = new() { Enabled = true },
                ExceptionOptions = new() { Enabled = true }
            };

            Log("IsEnabledByRobotFlags ::: EnvironmentVariablesConstants.UIPATH_UIA_DATA_COLLECTION is ENABLED");
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool GetIsProfilingLimitReachedFromProfilingCollector()
    {
        return _profilingCollector!.ProfilingLimitReached;
    }

    /// <summary>
    /// Returns true with the earlier file name when the new image matches the cached one. Otherwise
    /// it caches a clone of the new image under the given name and returns false, so the caller
    /// still owns and queues the original.
    /// </summary>
    private bool TryReusePreviousScreenshot(Bitmap image, string fileName, out string? previousFileName)
    {
        previousFileName = null;
        if (image is null)
            return false;

        // The cached entry is read into a local before the comparison, so the reuse check uses a
        // single snapshot even if another thread replaces the entry.
        var previousData = _previousScreenshot; // capture in case the lock fails
        if (previousData is not null && IsSimilar(image, previousData.Image))
        {
            Log($"{nameof(TryReusePreviousScreenshot)} - OK - reused {previousData.FileName}");
            previousFileName = previousData.FileName;
            return true;
        }

        lock (_previousScreenshotLockObject!)
        {
            // Replacing the entry disposes the old cached bitmap, so only one clone is held at a
            // time.
            _previousScreenshot?.Dispose();
            Log($"{nameof(TryReusePreviousScreenshot)}: dispose previous {previousData?.FileName}");

            _previousScreenshot = new PreviousScreenshotInfo
            {
                Image = (Bitmap)image.Clone(),
                FileName = fileName,
            };
            Log($"{nameof(TryReusePreviousScreenshot)}: save previous {fileName}");
        }

        return false;
    }

    private bool IsSimilar(Bitmap b1, Bitmap b2)
    {
        // Delegates the comparison to the vision service with the fixed tolerance argument shown.
        return _visionService.IsSimilar(b1, b2, 1);
    }

    /// <summary>
    /// Cleans up the upload service and reports counts of activities, screenshots and uploads. The
    /// first caller changes the flag from 0 to 1 and does the work; every later caller sees 1 and
    /// returns.
    /// </summary>
    private void SendTelemetry()
    {
        // only once from any flush/delay/timeout
        if (Interlocked.CompareExchange(ref _isTelemetrySent, 1, 0) == 1)
            return;

        _uploadService.Cleanup();

        var service = new ActivityTelemetryHandler();
        // Cleanup has already run even when the telemetry handler is disabled.
        if (!service.IsEnabled)
            return;

        var uploadStats = _uploadService.GetTelemetryStats();
        var stats = new RuntimeDataCollectionTelemetryStats
        {
            ActivityCount = _telemetryStats!.ActivityCount,
            ScreenshotsTaken = _telemetryStats.ScreenshotsTaken,
            UploadStats = uploadStats
        };

        service.TrackRuntimeEvent(stats, "UIADataCollection.Runtime");
        Log($"{nameof(SendTelemetry)}: {stats.ToJson(Formatting.None, true, true)}");
    }

    private void Log(
        string message,
        [CallerFilePath] string filePath = "",
        [CallerMemberName] string memberName = "",
        [CallerLineNumber] int lineNumber = 0)
    {
        _logger.Debug?.Write(message, filePath, memberName, lineNumber);
    }

    /// <summary>
    /// Works out the browser flag from the owner target's scope selector. It returns null when
    /// there is no selector, which leaves the decision to SaveScreenshot.
    /// </summary>
    private bool? IsBrowser(ITarget? target)
    {
        var scopeTarget = target?.OwnerTarget?.ScopeSelector;

        if (!string.IsNullOrWhiteSpace(scopeTarget))
        {
            return _selectorService.GetBrowserType(scopeTarget, false) != NBrowserType.None;
        }

        return null;
    }

    /// <summary>
    /// Only contexts from the known activity runtime carry application data with a browser type.
    /// Other contexts give null, and the top parent window is checked instead.
    /// </summary>
    private static bool? IsBrowser(IRuntimeDataCollectionContext? runtimeContext)
    {
        // for well known activities we expose a more detailed information about the browser type
        if (runtimeContext is UiPath.UIAutomationNext.Activities.IRuntimeContext rc &&
            rc.ApplicationRuntimeData?.TargetApplication?.BrowserType is NBrowserType browserType)
        {
            return browserType != NBrowserType.None;
        }

        return null;
    }

    private static JsonSerializerSettings GetSerializerSettings()
    {
        JsonSerializerSettings settings = new JsonSerializerSettings();

        settings.ContractResolver = new RuntimeDataCollectionJsonContractResolver();
        settings.DefaultValueHandling = DefaultValueHandling.Ignore;
        settings.Converters.Add(new StringEnumConverter());

        return settings;
    }

    #endregion

    /// <summary>
    /// Holds the cached bitmap clone and its file name. Dispose traces and swallows any exception,
    /// so flush and replacement cannot throw from here.
    /// </summary>
    private class PreviousScreenshotInfo : IDisposable
    {
        public required Bitmap Image { get; init; }

        public string? FileName { get; init; }

        public void Dispose()
        {
            try
            {
                Image?.Dispose();
            }
            catch (Exception ex)
            {
                ex.Trace();
            }
        }
    }
}
