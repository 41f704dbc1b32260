/*
 * Static entry point that owns one process-wide SAP connectivity intermediator and an optional
 * checkpoint log writer, both created in the static constructor on first use of the class. The Set
 * methods forward to the intermediator, write a checkpoint when the call returns normally, and log
 * any exception instead of rethrowing it. Cleanup disposes the writer and then the intermediator,
 * and it is also hooked to process exit.
 */
using System;
using System.Diagnostics;

using UiPath.Driver.Shared.Logger;

namespace UiPath.SAP
{
    public class SapConnectivitySdkBridge
    {
        static SapConnectivitySdkBridge()
        {
            s_instanceForIndirectAccess = new SapConnectivitySdkIntermediator();
            s_checkPointQueueWriter = null;

            // Checkpoints are only written for the non-browser variant.
            // SapConnectivitySdkIntermediator reports false here, so the writer exists whenever
            // the checkpoint environment variable names a path.
            if (!s_instanceForIndirectAccess.IsBrowser())
            {
                s_checkPointQueueWriter = SapConnectivitySdkIntermediatorBase.CreateCheckPointLogWriter();
            }

            // The handler is registered a single time, because a static constructor runs once per
            // app domain.
            AppDomain.CurrentDomain.ProcessExit += (object sender, EventArgs e) =>
            {
                Log.Info("Enter event handler: AppDomain.ProcessExit");

                Cleanup();
            };
        }

        private static SapConnectivitySdkIntermediatorBase s_instanceForIndirectAccess;
        private static SapLogQueueWriter s_checkPointQueueWriter;

        public static void SetSapIntegrationOff(IUiSystem uiSystem)
        {
            Log.Info("SapConnectivitySdkBridge Set SAP SDK Integration OFF");

            try
            {
                s_instanceForIndirectAccess.SetSapIntegrationOff(uiSystem);
                // Reached only when the intermediator call returns without throwing.
                LogSapSDKCheckpoint("SapConnectivitySdkBridge Set { SAP SDK Integration OFF }\n");
            }
            catch (Exception ex)
            {
                Log.Error("ex:" + ex.ToString());
            }
        }

        public static void SetSapIntegrationOn(IUiSystem uiSystem, ISapIntegrationApiDesignTime designTimeApi)
        {
            Log.Info("SapConnectivitySdkBridge Set SAP SDK Integration ON - DesignTime (Studio)");

            try
            {
                s_instanceForIndirectAccess.SetSapIntegrationOn(uiSystem, designTimeApi);
                LogSapSDKCheckpoint("SapConnectivitySdkBridge Set { SAP SDK Integration ON - DesignTime (Studio) }\n");
            }
            catch (Exception ex)
            {
                Log.Error("ex:" + ex.ToString());
            }
        }

        public static void SetSapIntegrationOn(IUiSystem uiSystem, ISapIntegrationApiRunTime runTimeApi)
        {
            Log.Info("SapConnectivitySdkBridge Set SAP SDK Integration ON - RunTime (Robot)");

            try
            {
                s_instanceForIndirectAccess.SetSapIntegrationOn(uiSystem, runTimeApi);
                LogSapSDKCheckpoint("SapConnectivitySdkBridge Set { SAP SDK Integration ON - RunTime (Robot) }\n");
            }
            catch (Exception ex)
            {
                Log.Error("ex:" + ex.ToString());
            }
        }

        public static void Cleanup()
        {
            Log.Info("Enter");

            // The writer is null when checkpoints are disabled.
            s_checkPointQueueWriter?.Dispose();

            s_instanceForIndirectAccess.Dispose();

            Log.Info("Exit");
        }

        internal static SapConnectivitySdkIntermediatorBase GetIndirectAccessInstance()
        {
            return s_instanceForIndirectAccess;
        }

        public static void LogSapSDKCheckpoint(string message)
        {
            // With checkpoints disabled this method is a no-op, so callers such as
            // SapConnectivitySdkLogHeader can call it unconditionally.
            if (s_checkPointQueueWriter == null)
            {
                return;
            }

            // Prefixes each checkpoint with the process name and id; for example, a process named
            // Robot with id 4120 produces "Robot/4120 : message".
            var processName = $"{Process.GetCurrentProcess().ProcessName}/{Process.GetCurrentProcess().Id}";

            s_checkPointQueueWriter.Add($"{processName} : {message}");
        }
    }
}
