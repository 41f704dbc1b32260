/*
 * Host-side log sink handed to the SAP connectivity SDK. It routes each message by log type into
 * one of two retrying queue writers and disposes both when it is disposed. Either writer may be
 * absent, and messages meant for a missing writer are dropped.
 */
using UiPath.Driver.Shared;

namespace UiPath.SAP
{
    internal class SapConnectivitySdkHostApi : DisposableBaseThreadSafe, IHostApiDisposable
    {
        /// <summary>
        /// Indirect-access entries get up to 10 retries one second apart; debug entries get the
        /// same count at 100 ms intervals.
        /// </summary>
        private static readonly int IndirectAccessLogRetryCountMax = 10;
        private static readonly int IndirectAccessLogRetryIntervalMs = 1000;

        private static readonly int DebugLogRetryCountMax = 10;
        private static readonly int DebugLogRetryIntervalMs = 100;

        private readonly SapLogQueueWriter? _indirectAccessQueueWriter;
        private readonly SapLogQueueWriter? _debugQueueWriter;

        public SapConnectivitySdkHostApi(ISapLogMessageWriter? indirectAccessLogWriter, ISapLogMessageWriter? debugLogWriter)
        {
            if (indirectAccessLogWriter != null)
            {
                _indirectAccessQueueWriter = new SapLogQueueWriter(indirectAccessLogWriter, IndirectAccessLogRetryCountMax, IndirectAccessLogRetryIntervalMs);
            }

            if (debugLogWriter != null)
            {
                _debugQueueWriter = new SapLogQueueWriter(debugLogWriter, DebugLogRetryCountMax, DebugLogRetryIntervalMs);
            }
        }

        public void StoreLog(string logMessage, Sap.LogType level)
        {
            ExecuteSafeIfDisposed(() =>
            {
                // A trailing newline is appended so that queued entries stay one per line.
                logMessage = logMessage + "\n";

                if (level == Sap.LogType.SAPGUI_INDIRECT_ACCESS)
                {
                    _indirectAccessQueueWriter?.Add(logMessage);
                    return;
                }

                // Every log type other than SAPGUI_INDIRECT_ACCESS goes to the debug writer.
                _debugQueueWriter?.Add(logMessage);
            });
        }

        protected override void OnObjectDisposed()
        {
            Driver.Shared.Logger.Log.Warning("Cannot perform operation, SapConnectivitySdkHostApi instance is disposed");
        }

        protected override void DisposeImpl()
        {
            _indirectAccessQueueWriter?.Dispose();
            _debugQueueWriter?.Dispose();
        }
    }
}
