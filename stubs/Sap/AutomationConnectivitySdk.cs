// Stand-in for the SAP connectivity SDK: it reports each SAP GUI log line it collects to its host
// as an indirect-access record, prefixed by the log header.
namespace Sap
{
    public class AutomationConnectivitySdk
    {
        private readonly IHostApi _hostApi;
        private readonly ILogHeader _logHeader;

        public AutomationConnectivitySdk(IHostApi hostApi, ILogHeader logHeader)
        {
            _hostApi = hostApi;
            _logHeader = logHeader;
        }

        public void CollectLogMessage(string logMessage)
        {
            var h = _logHeader;
            _hostApi.StoreLog($"{h.OrgID};{h.TenantID};{h.JobID};{h.UiPathArtifactID};{h.UiPathProjectID};{h.ProcessKey};{h.CurrentRunMode};{logMessage}", LogType.SAPGUI_INDIRECT_ACCESS);
        }

        /// <summary>
        /// The SAP GUI scripting entry that the driver is handed for indirect access; the stand-in is its own.
        /// </summary>
        public object GetWinGuiSdk() => this;
    }
}
