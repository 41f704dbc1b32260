/*
 * Holds a lazily created SAP connectivity SDK and the host API it logs through, both guarded by
 * one lock. Turning integration on builds both on the first call, using factories supplied by the
 * public overloads, then sets indirect access on the given UI system. Later calls reuse that first
 * SDK, whichever API kind they pass. Logs gathered elsewhere are forwarded into the SDK only once
 * it exists. The static helpers build optional file-based writers whose paths come from
 * environment variables.
 */
using System;

using UiPath.Driver.Shared.Logger;

namespace UiPath.SAP
{
    internal abstract partial class SapConnectivitySdkIntermediatorBase : IDisposable
    {
        /// <summary>
        /// Serializes setup, log forwarding and disposal over _sapConnectivitySdk and _sapHostApi.
        /// </summary>
        private object _sapSDKLock = new object();

        private IUiSapSdkEventDispatcher_Event? _dispatcher = null;
        private IHostApiDisposable? _sapHostApi = null;
        private Sap.AutomationConnectivitySdk? _sapConnectivitySdk = null;

        protected abstract IHostApiDisposable CreateHostApi(ISapIntegrationApiDesignTime designTimeApi);
        protected abstract IHostApiDisposable CreateHostApi(ISapIntegrationApiRunTime runTimeApi);
        protected abstract object GetSapWinGuiSdk(Sap.AutomationConnectivitySdk sapConnectivitySdk);
        public abstract bool IsBrowser();

        protected SapConnectivitySdkIntermediatorBase()
        {
        }

        public void SetSapIntegrationOff(IUiSystem uiSystem)
        {
            Log.Info("");

            // disable Sap SDK integration too
            uiSystem.SapSdkSetDirectAccess();
        }

        public void SetSapIntegrationOn(IUiSystem uiSystem, ISapIntegrationApiDesignTime designTimeApi)
        {
            Log.Info("Design Time");

            SetSapIntegrationOnImpl(uiSystem, () => CreateHostApi(designTimeApi), () => new SapConnectivitySdkLogHeader(designTimeApi));
        }

        public void SetSapIntegrationOn(IUiSystem uiSystem, ISapIntegrationApiRunTime runTimeApi)
        {
            Log.Info("Run Time");

            SetSapIntegrationOnImpl(uiSystem, () => CreateHostApi(runTimeApi), () => new SapConnectivitySdkLogHeader(runTimeApi));
        }

        private void SetSapIntegrationOnImpl(IUiSystem uiSystem, Func<IHostApiDisposable> hostApiFactory, Func<SapConnectivitySdkLogHeader> sapLogHeaderFactory)
        {
            Log.Info("");

            lock (_sapSDKLock)
            {
                try
                {
                    // The factories run only while no SDK exists. A run-time call made after a
                    // design-time one therefore keeps the design-time host API and header.
                    if (_sapConnectivitySdk == null)
                    {
                        Log.Info("Creating AutomationConnectivitySdk instance");

                        _sapHostApi = hostApiFactory.Invoke();
                        var logHeader = sapLogHeaderFactory.Invoke();
                        _sapConnectivitySdk = new Sap.AutomationConnectivitySdk(_sapHostApi, logHeader);
                    }

                    // Runs on every call, including calls that reuse the existing SDK.
                    DriverSetIndirectAccess(_sapConnectivitySdk!, uiSystem);
                }
                catch (Exception ex)
                {
                    // Failures are logged, not rethrown, so callers such as
                    // SapConnectivitySdkBridge see the call return normally.
                    Log.Error($"Failed to initialize SAP Connectivity SDK, exception: {ex}");
                }
            }
        }

        private void ForwardSapSdkLogs(UiSapSdkEvent eventData)
        {
            var sapSdkLogs = eventData.GetSapSdkLogs();
            ForwardSapSdkLogs(sapSdkLogs);
        }

        public void ForwardSapSdkLogs(string[] sapSdkLogs)
        {
            lock (_sapSDKLock)
            {
                // Logs that arrive before the SDK is created, or a null array, are dropped.
                if (_sapConnectivitySdk == null || sapSdkLogs == null)
                {
                    return;
                }

                Log.Info("sapSdkLogs.Length:" + sapSdkLogs.Length);

                foreach (var log in sapSdkLogs)
                {
                    _sapConnectivitySdk.CollectLogMessage(log);
                }
            }
        }

        public void Dispose()
        {
            lock (_sapSDKLock)
            {
                if (_sapHostApi != null)
                {
                    _sapHostApi.Dispose();
                }
            }
        }

        public static SapLogFileWriter? CreateSapDebugLogWriter()
        {
            // check if to enable detailed/debugging logging
            var resSapDebugLogPath = Environment.GetEnvironmentVariable("UIPATH_SAP_SDK_DEBUG_LOG_PATH") ?? string.Empty;
            Log.Info($"SapConnectivitySdkIntermediator: CreateSapLogFileWriter debugLogPath=\"{resSapDebugLogPath}\"");

            // Caps each file at 10 × 1024 × 1024 = 10,485,760 bytes; the buffer cap below is
            // 1,048,576 bytes.
            const long MAX_DEBUG_LOG_FILE_SIZE = 10L * 1024 * 1024; // max size: 10M

            const long MAX_DEBUG_LOG_BUFFER_SIZE = 1L * 1024 * 1024; // max size: 1M

            // A missing or empty variable yields null, and the host API then has no debug sink.
            return string.IsNullOrEmpty(resSapDebugLogPath)
                ? null
                : new SapLogFileWriter(resSapDebugLogPath, MAX_DEBUG_LOG_FILE_SIZE, MAX_DEBUG_LOG_BUFFER_SIZE);
        }

        public static SapLogQueueWriter? CreateCheckPointLogWriter()
        {
            // eventually try to enable check points creation
            var resCheckPointLogPath = Environment.GetEnvironmentVariable("UIPATH_DEBUG_SAP_SDK_CHECKPOINTS") ?? string.Empty;
            Log.Info($"SapConnectivitySdkIntermediator: CreateSapCheckpointFileWriter checkPointLogPath=\"{resCheckPointLogPath}\"");

            const long MAX_DEBUG_LOG_FILE_SIZE = 10L * 1024 * 1024; // max size: 10M

            const long MAX_DEBUG_LOG_BUFFER_SIZE = 1L * 1024 * 1024; // max size: 1M

            // Uses the same size limits as the debug writer, wrapped in a queue writer with the 10
            // and 100 retry values that SapConnectivitySdkHostApi uses for its debug queue.
            return string.IsNullOrEmpty(resCheckPointLogPath)
                ? null
                : new SapLogQueueWriter(new SapLogFileWriter(resCheckPointLogPath, MAX_DEBUG_LOG_FILE_SIZE, MAX_DEBUG_LOG_BUFFER_SIZE), 10, 100);
        }
    }
}
