using System.Collections.Concurrent;
using System.Diagnostics;
using UiPath.Robot.Activities.Api;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

/// <summary>
/// Keeps the runtime context of each running activity. When one fails after a target search that
/// found nothing, it analyzes the failure, recovers when the configuration allows and the retries
/// are not used up (the activity then runs again with the recovered target) and hands what it
/// collected on.
/// </summary>
internal class RuntimeActivityAnalyzer : IRuntimeActivityAnalyzer
{
    /// <summary>
    /// One context per activity instance id, created on first use by any callback. It is removed
    /// when the run ends or fails without a retry. The map is concurrent, so callbacks for
    /// different instances can add and remove entries at the same time.
    /// </summary>
    private readonly ConcurrentDictionary<string, ActivityRuntimeContext> _contexts = new();
    private readonly IActivityRecoveryService _recoveryService;
    private readonly IActivityRunMonitor _runMonitor;
    private readonly IRuntimeAnalyzerCollectionService _collectionService;
    private readonly IRuntimeAnalyzerConfigService _configService;
    private readonly ITaggedLogger _logger;

    public RuntimeActivityAnalyzer(IActivityRecoveryService recoveryService, IActivityRunMonitor runMonitor, IRuntimeAnalyzerCollectionService collectionService,
        ITaggedLoggerFactory loggerFactory, IRuntimeAnalyzerConfigService configService, IDriverAsyncService driverAsyncService,
        IRuntimeUIAutomationClientService uiAutomationClientService, IDesignTimeTargetImagePersistenceService targetImagePersistenceService,
        ITargetFindService targetFindService, IDriverApplicationService driverApplicationService, ISelectorService selectorService,
        ITextMatchingService textMatchingService, IArgumentStringViewService argumentStringViewService,
        IA4RRuntimeGovernanceService governanceService, IRuntimeLoggerFactory runtimeLoggerFactory)
    {
        _recoveryService = recoveryService;
        _runMonitor = runMonitor;
        _collectionService = collectionService;
        _configService = configService;
        _logger = loggerFactory.Create<RuntimeActivityAnalyzer>();
    }

    public void Initialize(IExecutorRuntime executorRuntime, IActivityContextWrapper context)
    {
        _configService.Initialize(executorRuntime);
        _collectionService.Initialize(context);
    }

    public void ActivityInitialize(IActivityContextWrapper activityContext) => _collectionService.Initialize(activityContext);

    /// <summary>
    /// May run before ActivityStart; GetContext creates the context on demand, so the order does
    /// not matter.
    /// </summary>
    public void ApplicationCardStart(string activityInstanceId, IApplicationCardRuntimeData runtimeData)
    {
        var context = GetContext(activityInstanceId);
        context.RuntimeData = runtimeData;
        context.TargetApp = runtimeData?.TargetApplication;
        context.TargetAppNode = runtimeData?.TopParent;
    }

    /// <summary>
    /// A run again after a recovery keeps the context, so what was collected before stays.
    /// </summary>
    public void ActivityStart(IRuntimeDataCollectionContext runtimeContext, IActivityData activityData)
    {
        var context = GetContext(runtimeContext.ActivityInstanceId);
        context.RuntimeContext = runtimeContext;
        context.ActivityData = activityData;
        context.StopWatch.Restart();
    }

    /// <summary>
    /// Returns the milliseconds spent ending the activity, not the activity's own duration.
    /// </summary>
    public int ActivityEnd(string activityInstanceId, CancellationToken token)
    {
        var stopwatch = Stopwatch.StartNew();
        if (Remove(activityInstanceId, out var context))
        {
            _runMonitor.ActivityEnd(context, token);
        }

        return (int)stopwatch.ElapsedMilliseconds;
    }

    /// <summary>
    /// An activity that ends after a recovery succeeded: what was collected on the way goes out.
    /// </summary>
    public async Task<int> ActivityEndAsync(string activityInstanceId, CancellationToken token)
    {
        var stopwatch = Stopwatch.StartNew();
        if (Remove(activityInstanceId, out var context))
        {
            _runMonitor.ActivityEnd(context, token);
            // Only runs that went through at least one recovery are reported; a plain success
            // sends nothing.
            if (context.CollectedData.RecoveryInfo?.Count > 0)
            {
                context.CollectedData.RecoverySuccessful = true;
                await _collectionService.SendAsync(context.CollectedData, false, token);
            }
        }

        return (int)stopwatch.ElapsedMilliseconds;
    }

    /// <summary>
    /// Records the exception only for a known instance; it neither removes the context nor analyzes
    /// it.
    /// </summary>
    public void ActivityFaulted(string activityInstanceId, Exception exception, CancellationToken token)
    {
        if (_contexts.TryGetValue(activityInstanceId, out var context))
        {
            context.ActivityException = exception;
        }
    }

    /// <summary>
    /// Analysis runs only when the instance is known and started, at least one saved search found
    /// no target, and analysis is enabled. Otherwise the context is dropped and an empty result is
    /// returned.
    /// </summary>
    public async Task<ActivityAnalyzerResult> ActivityFaultedAsync(string activityInstanceId, Exception exception, CancellationToken token)
    {
        var analyzerResult = new ActivityAnalyzerResult();
        if (!_contexts.TryGetValue(activityInstanceId, out var context) || context.RuntimeContext == null ||
            !context.TargetSearchResults.Values.Any(r => r?.Target == null))
        {
            Remove(activityInstanceId, out _);
            return analyzerResult;
        }

        context.ActivityException = exception;
        var config = await _configService.GetAIRobotConfig();
        if (!config.AnalysisConfig.IsAnalysisEnabled(context.RuntimeContext, context.RuntimeData))
        {
            Remove(activityInstanceId, out _);
            return analyzerResult;
        }

        var targetContext = context.ToActivityRuntimeTargetContext();
        var settings = CollectDataSettings.DefaultFaultSettings;
        var analysis = await _recoveryService.Analyze(targetContext, settings.CollectImages, settings, token);
        (context.CollectedData.AnalysisResult ??= []).Add(analysis);

        RecoveryInfo recoveryInfo = null;
        // Recovery is tried only while the retry count is below the configured limit. For example,
        // with a limit of 2 the third failure is analyzed and reported but not recovered.
        if (context.CollectedData.RetryCount < config.RetryCount && config.RecoveryConfig.IsRecoveryEnabled(context.RuntimeContext, context.RuntimeData))
        {
            var bestTarget = await _recoveryService.GetBestTargetDetection(context.CollectedData.FailedTarget, analysis, targetContext, token);
            recoveryInfo = await _recoveryService.RecoverAsync(targetContext, analysis, bestTarget, token);
        }

        // A retry needs both a recovery and an activity that can take a recovered target;
        // otherwise the failure is reported.
        if (recoveryInfo != null && Recoverable(context) is { } recoverable)
        {
            _logger.Info?.Write($"Activity {activityInstanceId} recovered, it runs again.");
            recoverable.RecoveryInfo = recoveryInfo;
            (context.CollectedData.RecoveryInfo ??= []).Add(recoveryInfo);
            context.CollectedData.RetryCount++;
            // Old search results are cleared so the next run's searches decide again whether a
            // target is missing.
            context.TargetSearchResults.Clear();
            analyzerResult.Retry = true;
            // The context is kept, so the rerun adds to the same collected data.
            return analyzerResult;
        }

        // The exception is built from the analysis and whatever recovery was found, even one that
        // could not be applied.
        analyzerResult.Exception = _recoveryService.GetException(analysis, recoveryInfo, token);
        Remove(activityInstanceId, out _);
        await _collectionService.SendAsync(context.CollectedData, analysis.UserRequestedReportUpload, token);
        return analyzerResult;
    }

    /// <summary>
    /// Results are keyed by target, so a second search of the same target replaces the first.
    /// </summary>
    public async Task FindTargetEndAsync(string activityInstanceId, ITargetAnchorable target, ISearchResult result, bool onlySaveResult, CancellationToken token)
    {
        var context = GetContext(activityInstanceId);
        context.TargetSearchResults[target] = result;
        if (!onlySaveResult)
        {
            await _runMonitor.CheckSelectorsAsync(context, target, result, token);
        }
    }

    public void SetSecondaryTarget(string activityInstanceId, ITargetAnchorable target) => GetContext(activityInstanceId).SecondaryTarget = target;

    public void RemoveCollectedData(string activityInstanceId) => Remove(activityInstanceId, out _);

    public Task FlushAsync(CancellationToken token) => _collectionService.FlushAsync(token);

    /// <summary>
    /// The run of the activity is over: the recovery info that its retries went by is cleared with
    /// its context, so a later failure of the activity is not retried with a stale recovered target.
    /// </summary>
    private bool Remove(string activityInstanceId, out ActivityRuntimeContext context)
    {
        if (!_contexts.TryRemove(activityInstanceId, out context))
        {
            return false;
        }

        if (Recoverable(context) is { } recoverable)
        {
            recoverable.RecoveryInfo = null;
        }

        return true;
    }

    /// <summary>
    /// Creates an empty context for an unknown id, so callbacks arriving in any order share one
    /// context.
    /// </summary>
    private ActivityRuntimeContext GetContext(string activityInstanceId) => _contexts.GetOrAdd(activityInstanceId, _ => new ActivityRuntimeContext());

    /// <summary>
    /// Null when no activity data was set or the activity does not implement
    /// IRecoverableTargetBase.
    /// </summary>
    private static IRecoverableTargetBase Recoverable(ActivityRuntimeContext context) => context.ActivityData?.Activity as IRecoverableTargetBase;
}
