/*
 * Header values that are passed to the SAP connectivity SDK along with its host API. The
 * design-time constructor fills empty GUIDs, empty strings and an UNKNOWN run mode. The run-time
 * constructor copies identifiers from the robot API, derives the run mode from who started the
 * job, and writes the resulting header as a checkpoint.
 */
using System;
using Sap;

namespace UiPath.SAP
{
    internal class SapConnectivitySdkLogHeader : ILogHeader
    {
        public SapConnectivitySdkLogHeader(ISapIntegrationApiDesignTime designTimeApi)
        {
            OrgID = Guid.Empty;
            TenantID = Guid.Empty;
            JobID = Guid.Empty;
            UiPathArtifactID = string.Empty;
            UiPathProjectID = string.Empty;
            ProcessKey = string.Empty;
            CurrentRunMode = RunMode.UNKNOWN;
        }

        public SapConnectivitySdkLogHeader(ISapIntegrationApiRunTime runTimeApi)
        {
            // Guid.TryParse returns false on null or malformed text, so a bad identifier leaves
            // Guid.Empty instead of throwing.
            OrgID = Guid.TryParse(runTimeApi.OrganizationId, out Guid ro) ? ro : Guid.Empty;
            TenantID = Guid.TryParse(runTimeApi.TenantKey, out Guid rt) ? rt : Guid.Empty;
            JobID = runTimeApi.JobId;
            UiPathArtifactID = runTimeApi.ProcessName;
            UiPathProjectID = runTimeApi.ProjectId;
            ProcessKey = runTimeApi.ProcessKey;

            // Case-insensitive prefix match: "studio-debug" gives LOCAL, anything starting with
            // "Orchestrator" gives ATTENDED, and anything else, null included, gives UNATTENDED.
            if (runTimeApi.JobInitiatedBy?.StartsWith("Studio", StringComparison.InvariantCultureIgnoreCase) ?? false)
            {
                CurrentRunMode = RunMode.LOCAL;
            }
            else if (runTimeApi.JobInitiatedBy?.StartsWith("Orchestrator", StringComparison.InvariantCultureIgnoreCase) ?? false)
            {
                CurrentRunMode = RunMode.ATTENDED;
            }
            else
            {
                CurrentRunMode = RunMode.UNATTENDED;
            }

            SapConnectivitySdkBridge.LogSapSDKCheckpoint($"SapConnectivitySdkBridge Initialize LogHeaders {{ {GetLogHeaders()} }}\n");
        }

        private string GetLogHeaders()
        {
            // Produces comma-separated key=value pairs with no spaces, for example
            // "...,ProcessKey=abc,CurrentRunMode=LOCAL".
            return $"OrgID={OrgID}," +
                   $"TenantID={TenantID}," +
                   $"JobID={JobID}," +
                   $"UiPathArtifactID={UiPathArtifactID}," +
                   $"UiPathProjectID={UiPathProjectID}," +
                   $"ProcessKey={ProcessKey}," +
                   $"CurrentRunMode={CurrentRunMode}";
        }

        public Guid OrgID { get; }
        public Guid TenantID { get; }
        public Guid JobID { get; }
        public string UiPathArtifactID { get; }
        public string UiPathProjectID { get;  }
        public string ProcessKey { get; }
        public RunMode CurrentRunMode { get; }
    }
}
