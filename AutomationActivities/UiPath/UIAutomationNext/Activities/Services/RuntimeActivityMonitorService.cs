/*
 * Forwards each UI automation activity lifecycle event (start, end, fault, target search,
 * secondary target, verification) to a data collection service and an activity analyzer, and to a
 * testing integration service when it is enabled. The first Initialize call runs a fixed-order
 * setup of many runtime services from the workflow and executor runtime extensions. Later
 * Initialize calls only run the analyzer's per-activity initialize. Most entry points first
 * require that setup, then catch any exception and trace it, so callers get default results
 * instead of errors. ActivityFaultedAsync is the exception: it rethrows the analyzer's exception.
 * When the workflow runtime supports it, a completion callback flushes the collected data.
 */
using System;
using System.Activities;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using UiPath.Activities.Contracts;
using UiPath.Robot.Activities.Api;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services
{
    [UsedImplicitly]
    internal class RuntimeActivityMonitorService : IRuntimeActivityMonitorService
    {
        /// <summary>
        /// Injected dependencies are stored unchanged. None of them is null-checked here, so the
        /// logger factory and every service except the analyzer on the fault path must be present.
        /// </summary>
        private readonly IRuntimeDataCollectionService _runtimeDataCollectionService;
        private readonly IRuntimeActivityAnalyzer _runtimeActivityAnalyzer;
        private readonly ISAPIntegrationService _sapIntegrationService;
        private readonly ISAPMonitoringService _sapMonitoringService;
        private readonly IExternalPackagesService _externalPackagesService;
        private readonly ISynchronizationContextService _synchronizationContextService;
        private readonly IAccessProviderService _accessProviderService;
        private readonly IRuntimeUIAutomationClientService _runtimeUIAutomationClientService;
        private readonly IRuntimeGovernanceService _runtimeGovernanceService;
        private readonly IA4RRuntimeGovernanceService _a4RRuntimeGovernanceService;
        private readonly IRuntimeProjectSettingsService _runtimeProjectSettingsService;
        private readonly IRuntimeTestingIntegrationService _runtimeTestingIntegrationService;
        private readonly IConsumptionHeaderService _consumptionHeaderService;
        private readonly IOperationContextService _contextService;
        private readonly IOperationContextStrategyFactory _strategyFactory;
        private readonly ITaggedLogger _logger;

        public RuntimeActivityMonitorService(
            IRuntimeDataCollectionService runtimeDataCollectionService,
            IRuntimeActivityAnalyzer runtimeActivityAnalyzer,
            IExternalPackagesService externalPackagesService,
            ISAPIntegrationService sapIntegrationService,
            ISynchronizationContextService synchronizationContextService,
            IAccessProviderService accessProviderService,
            IRuntimeUIAutomationClientService runtimeUIAutomationClientService,
            IRuntimeGovernanceService runtimeGovernanceService,
            IRuntimeProjectSettingsService runtimeProjectSettingsService,
            IRuntimeTestingIntegrationService runtimeTestingIntegrationService,
            IConsumptionHeaderService consumptionHeaderService,
            ISAPMonitoringService sapMonitoringService,
            IOperationContextService operationContextService,
            ITaggedLoggerFactory loggerFactory,
            IOperationContextStrategyFactory strategyFactory,
            IA4RRuntimeGovernanceService a4RRuntimeGovernanceService)
        {
            _runtimeDataCollectionService = runtimeDataCollectionService;
            _runtimeActivityAnalyzer = runtimeActivityAnalyzer;
            _externalPackagesService = externalPackagesService;
            _sapIntegrationService = sapIntegrationService;
            _synchronizationContextService = synchronizationContextService;
            _accessProviderService = accessProviderService;
            _runtimeUIAutomationClientService = runtimeUIAutomationClientService;
            _runtimeGovernanceService = runtimeGovernanceService;
            _runtimeProjectSettingsService = runtimeProjectSettingsService;
            _runtimeTestingIntegrationService = runtimeTestingIntegrationService;
            _consumptionHeaderService = consumptionHeaderService;
            _sapMonitoringService = sapMonitoringService;
            _contextService = operationContextService;
            _strategyFactory = strategyFactory;
            _a4RRuntimeGovernanceService = a4RRuntimeGovernanceService;
            _logger = loggerFactory.Create<RuntimeActivityMonitorService>();
        }

        /// <summary>
        /// Becomes true once and never resets. It is set before setup runs, so a setup that throws
        /// part way is not attempted again, and later calls pass EnsureInitialized anyway.
        /// </summary>
        public bool IsInitialized { get; private set; } = false;

        /// <summary>
        /// Read live from the data collection service on every access, not cached at setup.
        /// </summary>
        public bool IsDataCollectionEnabled => _runtimeDataCollectionService.IsEnabled;

        public void Initialize(IActivityContextWrapper activityContext)
        {
            try
            {
                // Runs on every call, before the one-time check. On the very first call it
                // therefore runs before the analyzer's own Initialize, which is the last step of
                // InitializeInternal.
                _runtimeActivityAnalyzer.ActivityInitialize(activityContext);

                if (IsInitialized)
                {
                    return;
                }

                IsInitialized = true;
                InitializeInternal(activityContext);
            }
            catch (Exception e)
            {
                // Setup failures are traced, not rethrown, so the activity that triggered
                // initialization keeps running.
                HandleInternalException(e);
            }
        }

        public void Initialize(ActivityContext activityContext)
        {
            // Every call is forwarded to the wrapper overload, so the analyzer's per-activity
            // initialize also runs through this overload once setup has run.
            Initialize(activityContext.AsWrapper());
        }

        public void ApplicationCardStart(string activityInstanceId, IApplicationCardRuntimeData runtimeData)
        {
            // Unlike the other entry points, this one returns silently before setup instead of
            // throwing through EnsureInitialized and tracing the error.
            if (!IsInitialized)
            {
                return;
            }

            try
            {
                _runtimeDataCollectionService.ApplicationCardStart(activityInstanceId, runtimeData);
                _runtimeActivityAnalyzer.ApplicationCardStart(activityInstanceId, runtimeData);
            }
            catch (Exception e)
            {
                HandleInternalException(e);
            }
        }

        public void ActivityStart(IRuntimeDataCollectionContext runtimeContext, IActivityData activityData)
        {
            try
            {
                EnsureInitialized();

                _runtimeDataCollectionService.ActivityStart(runtimeContext, activityData);
                _runtimeActivityAnalyzer.ActivityStart(runtimeContext, activityData);

                if (_runtimeTestingIntegrationService.IsEnabled)
                {
                    _runtimeTestingIntegrationService.ActivityStart(runtimeContext, activityData);
                }
            }
            catch (Exception e)
            {
                HandleInternalException(e);
            }
        }

        /// <summary>
        /// The result is the data collection elapsed value plus the analyzer's. For example, 40 and
        /// 15 give 55. If the analyzer throws after data collection returned 40, the method still
        /// returns 40. If data collection throws, it returns 0. Unlike the async overload, this
        /// version does not notify the testing integration.
        /// </summary>
        public int ActivityEnd(string activityInstanceId, CancellationToken token)
        {
            var elapsed = 0;
            try
            {
                EnsureInitialized();

                elapsed = _runtimeDataCollectionService.ActivityEnd(activityInstanceId, token);
                elapsed += _runtimeActivityAnalyzer.ActivityEnd(activityInstanceId, token);
            }
            catch (Exception e)
            {
                HandleInternalException(e);
            }

            return elapsed;
        }

        public async Task<int> ActivityEndAsync(string activityInstanceId, CancellationToken token)
        {
            var elapsed = 0;
            try
            {
                EnsureInitialized();

                elapsed = _runtimeDataCollectionService.ActivityEnd(activityInstanceId, token);
                // The analyzer part is awaited, and the testing integration is notified only after
                // both elapsed values are in.
                elapsed += await _runtimeActivityAnalyzer.ActivityEndAsync(activityInstanceId, token);

                if (_runtimeTestingIntegrationService.IsEnabled)
                {
                    await _runtimeTestingIntegrationService.ActivityEndAsync(activityInstanceId, token);
                }
            }
            catch (Exception e)
            {
                HandleInternalException(e);
            }

            return elapsed;
        }

        public void ActivityFaulted(string activityInstanceId, Exception ex, CancellationToken token)
        {
            try
            {
                EnsureInitialized();

                _runtimeDataCollectionService.ActivityFaulted(activityInstanceId, ex, token);
                _runtimeActivityAnalyzer.ActivityFaulted(activityInstanceId, ex, token);
            }
            catch (Exception e)
            {
                HandleInternalException(e);
            }
        }

        public async Task ActivityFaultedAsync(string activityInstanceId, Exception ex, CancellationToken token)
        {
            // Stays null if EnsureInitialized or the analyzer throws, so nothing is rethrown below
            // in those cases.
            ActivityAnalyzerResult analyzeResult = null;
            try
            {
                EnsureInitialized();

                // The analyzer decides first. When it asks for a retry, the fault is not recorded
                // by data collection or the testing integration, so a retried attempt is not
                // reported as a failure.
                analyzeResult = await _runtimeActivityAnalyzer.ActivityFaultedAsync(activityInstanceId, ex, token);
                if (!analyzeResult.Retry)
                {
                    _runtimeDataCollectionService.ActivityFaulted(activityInstanceId, ex, token);

                    if (_runtimeTestingIntegrationService.IsEnabled)
                    {
                        await _runtimeTestingIntegrationService.ActivityFaultedAsync(activityInstanceId, ex, token);
                    }
                }
            }
            catch (Exception e)
            {
                // Drops whatever the analyzer gathered for this instance, so a failed fault path
                // does not leave stale per-activity data behind.
                _runtimeActivityAnalyzer?.RemoveCollectedData(activityInstanceId);
                HandleInternalException(e);
            }

            // Runs outside the try, so the analyzer's exception always reaches the caller, with or
            // without a retry. It is also rethrown when a later step, such as data collection,
            // failed after the analyzer had returned.
            if (analyzeResult?.Exception != null)
            {
                throw analyzeResult.Exception;
            }
        }

        /// <summary>
        /// Returns the data collection result, or 0 when the service is not set up or the call
        /// throws.
        /// </summary>
        public int FindTargetStart(IRuntimeDataCollectionContext runtimeContext, ITargetAnchorable target)
        {
            try
            {
                EnsureInitialized();

                return _runtimeDataCollectionService.FindTargetStart(runtimeContext, target);
            }
            catch (Exception e)
            {
                HandleInternalException(e);
            }

            return default;
        }

        public int FindTargetByInputElement(string activityInstanceId, IUiNodeX inputNode)
        {
            try
            {
                EnsureInitialized();

                return _runtimeDataCollectionService.FindTargetByInputElement(activityInstanceId, inputNode);
            }
            catch (Exception e)
            {
                HandleInternalException(e);
            }

            return default;
        }

        public void FindTargetEnd(string activityInstanceId, ITargetAnchorable target, ISearchResult result)
        {
            try
            {
                EnsureInitialized();

                _runtimeDataCollectionService.FindTargetEnd(activityInstanceId, target, result);
            }
            catch (Exception e)
            {
                HandleInternalException(e);
            }
        }

        /// <summary>
        /// When onlySaveResult is true, data collection is skipped. The analyzer is always called
        /// and receives the same flag.
        /// </summary>
        public async Task FindTargetEndAsync(string activityInstanceId, ITargetAnchorable target, ISearchResult result, bool onlySaveResult, CancellationToken token)
        {
            try
            {
                EnsureInitialized();

                if (!onlySaveResult)
                {
                    _runtimeDataCollectionService.FindTargetEnd(activityInstanceId, target, result);
                }

                await _runtimeActivityAnalyzer.FindTargetEndAsync(activityInstanceId, target, result, onlySaveResult, token);
            }
            catch (Exception e)
            {
                HandleInternalException(e);
            }

        }

        public void SetActivityData(string activityInstanceId, IActivityData data)
        {
            try
            {
                EnsureInitialized();

                _runtimeDataCollectionService.SetActivityData(activityInstanceId, data);
            }
            catch (Exception e)
            {
                HandleInternalException(e);
            }
        }

        /// <summary>
        /// The analyzer is keyed by the activity instance id taken from the runtime context. It
        /// runs before data collection, so if it throws, data collection is not updated.
        /// </summary>
        public void SetSecondaryTarget(IRuntimeDataCollectionContext runtimeContext, ITargetAnchorable target)
        {
            try
            {
                EnsureInitialized();
                _runtimeActivityAnalyzer.SetSecondaryTarget(runtimeContext.ActivityInstanceId, target);
                _runtimeDataCollectionService.SetSecondaryTarget(runtimeContext, target);
            }
            catch (Exception e)
            {
                HandleInternalException(e);
            }
        }

        public void SetVerification(IRuntimeDataCollectionContext runtimeContext, IVerifyExecutionRuntimeContext verifyExecutionRuntimeContext)
        {
            try
            {
                EnsureInitialized();

                _runtimeDataCollectionService.SetVerification(runtimeContext, verifyExecutionRuntimeContext);
            }
            catch (Exception e)
            {
                HandleInternalException(e);
            }
        }

        /// <summary>
        /// The guard used by most entry points. The exception it throws is caught by the caller's
        /// handler and traced, not propagated.
        /// </summary>
        private void EnsureInitialized()
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("RuntimeActivityMonitorService NOT initialized");
            }
        }

        /// <summary>
        /// Runs once, from the first Initialize call. Either runtime extension may be null; null
        /// values are passed on to the services as they are.
        /// </summary>
        private void InitializeInternal(IActivityContextWrapper context)
        {
            var wfRuntime = context.GetExtension<IWorkflowRuntime>();
            var executorRuntime = context.GetExtension<IExecutorRuntime>();

            // The flush callback is registered only when the workflow runtime reports both
            // features. With no workflow runtime, the null-conditional comparison is not true and
            // nothing is registered.
            if (wfRuntime?.HasFeature("FlushLogs") == true
                && wfRuntime?.HasFeature("ExecutorCompletedCallbacks") == true)
            {
                RegisterFlush(wfRuntime);
            }

            _logger.Debug?.Write($"InitializeInternal ::: UIA Version={UIAutomationSettings.Version}, BuildVersion={UIAutomationSettings.BuildVersion}");

            // Marking production path:
            // Disable Custom OR caching when Studio debugging
            var debugMode = wfRuntime?.StudioSettings?.DebugMode;
            // A missing runtime or settings object leaves debugMode null, which counts as
            // production. Only an explicit true disables object repository caching.
            var isProduction = debugMode != true;
            if (!isProduction)
            {
                _logger.Debug?.Write("InitializeInternal ::: disable ObjectRepository caching to support Studio debug");
                ObjectResolver.DisableCaching();
            }

            ActivityPackageRuntimeInitializer.Initialize();

            // Overwrite defaults with workflow project settings values
            context.LoadProjectSettings(_runtimeProjectSettingsService);
            _externalPackagesService.Initialize(wfRuntime);
            // The async operation context strategy is built from the running job's details. It
            // must be set up before the services below that run under it.
            _contextService.Initialize(_strategyFactory.CreateAsyncStrategy(GetOperationContextOptions(executorRuntime)));
            _sapIntegrationService.SetIntegrationRuntime(executorRuntime); // this line must be before the _sapMonitoringService.Initialize
            _sapMonitoringService.Initialize(executorRuntime, wfRuntime);

            // The remaining services are initialized in a fixed order, with the analyzer last.
            _runtimeDataCollectionService.Initialize(executorRuntime);
            _synchronizationContextService.Initialize();
            _accessProviderService.Initialize(executorRuntime);
            _runtimeUIAutomationClientService.Initialize(context);
            _runtimeGovernanceService.Initialize(context.GetGovernanceService());
            _a4RRuntimeGovernanceService.Initialize(context);
            _consumptionHeaderService.Initialize(context);
            _runtimeActivityAnalyzer.Initialize(executorRuntime, context);
        }

        /// <summary>
        /// Because this method is not inlined, the call to AddExecutorCompletedCallback is compiled
        /// only when this method runs, which happens after the feature check. An executor without
        /// that method then never hits a missing-method failure while InitializeInternal is
        /// compiled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] // to avoid crashes when executors don't have this method
        private void RegisterFlush(IWorkflowRuntime wfRuntime)
        {
            wfRuntime.AddExecutorCompletedCallback(ProcessFlushAsync);
        }

        /// <summary>
        /// Starts the three flushes together. The returned task completes when all of them finish
        /// and faults if any of them does. Only data collection receives the profiler results path.
        /// </summary>
        private Task ProcessFlushAsync(ExecutorCompletedCallbackParameters parameters)
        {
            return Task.WhenAll(
                _sapMonitoringService.FlushAsync(parameters.CancellationToken),
                _runtimeDataCollectionService.FlushAsync(parameters.ProfilerResultsPath, parameters.CancellationToken),
                _runtimeActivityAnalyzer.FlushAsync(parameters.CancellationToken));
        }

        /// <summary>
        /// Each optional field depends on an executor feature flag. Without the flag the field
        /// stays an empty string. With the flag but no job information, the getter yields null. The
        /// job id fills both JobId and SessionId, and it is null when the runtime or job
        /// information is missing. For example, a runtime with only the V2 feature sets the process
        /// name and initiator, and leaves the folder id and target framework empty.
        /// </summary>
        private static OperationContextParameters GetOperationContextOptions(IExecutorRuntime executorRuntime)
        {
            var jobId = executorRuntime?.RunningJobInformation?.JobId.ToString();
            string processName = string.Empty, initiatedBy = string.Empty;
            if (executorRuntime?.HasFeature("RunningJobInformationV2") == true)
            {
                processName = GetProcessName(executorRuntime);
                initiatedBy = GetInitiatedBy(executorRuntime);
            }

            string folderid = string.Empty;
            if (executorRuntime?.HasFeature("RunningJobInformationV3") == true)
            {
                folderid = GetFolderId(executorRuntime);
            }

            string targetFramework = string.Empty;
            if (executorRuntime?.HasFeature("RunningJobInformationV8") == true)
            {
                targetFramework = GetTargetFramework(executorRuntime);
            }

            var operationContextParameters = new OperationContextParameters
            {
                Consumer = "UIA",
                FolderId = folderid,
                JobId = jobId,
                SessionId = jobId,
                InitiatedBy = initiatedBy,
                ProcessName = processName,
                TargetFramework = targetFramework
            };

            return operationContextParameters;
        }

        private static string GetProcessName(IExecutorRuntime executorRuntime)
        {
            return executorRuntime.RunningJobInformation?.ProcessName;
        }

        private static string GetFolderId(IExecutorRuntime executorRuntime) =>
            executorRuntime.RunningJobInformation?.FolderId?.ToString();

        private static string GetInitiatedBy(IExecutorRuntime executorRuntime)
        {
            return executorRuntime.RunningJobInformation?.InitiatedBy;
        }

        private static string GetTargetFramework(IExecutorRuntime executorRuntime)
        {
            return executorRuntime.RunningJobInformation?.TargetFramework.ToString();
        }

        /// <summary>
        /// Writes the exception to trace output at error level and returns normally. This is how
        /// the public methods swallow their failures.
        /// </summary>
        private static void HandleInternalException(Exception exception) => exception.Trace(TraceEventType.Error);
    }
}
